using System;

namespace evnerel
{
  namespace fusion
  {
    /// <summary>
    /// <para> This class defines sets of indices that can be thought of as
    /// a multi-dimensional array. The elements (or indices) of a set can
    /// be enumerated by a single integer giving the position in storage.</para>
    ///
    /// <para>A set of indices is represented by an int array with an entry for each
    /// dimension, e.g. the set <c>{(i,j,k) : 0 &lt;= i &lt; I, 0 &lt;= j
    /// &lt; J, 0 &lt;= k &lt; K}</c> would be represented by the array
    /// <c>[I,J,K]</c>. Indices in a set are assumed to be stored in
    /// lexicographic order.</para>
    ///
    /// <para>The linear index from a set index is always calculated by</para>
    /// 
    /// <pre>
    ///     p = i0
    ///     for k &gt; 0
    ///        p = (p*shape[k])+ik
    /// </pre>
    ///
    /// <para>
    /// <c>Set</c> is a utility class that is normally not needed by ordinary user.
    /// </para>
    /// </summary>
    public class Set
    {
      /// <summary>
      /// An empty shape has size 1, the scalar case.
      /// </summary>
      public static long Size(int[] shape)
      {
        long sz = 1;
        for (int i = 0; i < shape.Length; ++i) sz *= shape[i];
        return sz;
      }

      /// <summary>
      /// Check if two shapes are equal.
      /// </summary>
      /// <returns>True if the shapes match otherwise False</returns>
      public static bool Match(int[] s1, int[] s2)
      {
        if (s1.Length != s2.Length) return false;
        for (int i = 0, n = s1.Length; i < n; i++)
          if (s1[i] != s2[i]) return false;
        return true;
      }

      /// <summary>
      /// <para>
      /// Compute sequential index <c>idx</c> from shape and key,
      /// such that
      /// </para>
      /// <pre>
      /// idx = key[numdim-1] + dim[numdim-1] * ( key[numdim-2] + dim[numdim-2] * ( 
      /// .... )) )
      /// </pre>
      /// <para>
      /// Does not check bounds.
      /// </para>
      /// </summary>
      /// <returns>Linear coordinate</returns>
      public static long Linearidx(int[] shape, int[] key)
      {
        // Horner form of the row-major index, e.g. shape [2,3], key [1,2] gives 1*3+2 = 5; an
        // empty key would throw.
        long idx = key[0];
        for (int i = 1, n = key.Length; i < n; i++)
          idx = idx * shape[i] + key[i];
        return idx;
      }

      /// <summary>
      /// Converts from linear coordinate to a matrix index
      /// </summary>
      /// <param name="shape">Dimensions</param>
      /// <param name="idx">Linear coordinate</param>
      /// <returns>Key</returns>
      public static int[] Idxtokey(int[] shape, long idx)
      {
        int[] key = new int[shape.Length];
        Idxtokey(shape, idx, key);
        return key;
      }


      /// <summary>
      /// Converts from linear idnex into an matrix index
      /// </summary>
      /// <param name="shape">Shape</param>
      /// <param name="idx">Linear coordinate</param>
      /// <param name="dest">Output</param>
      public static void Idxtokey(int[] shape, long idx, int[] dest)
      {
        int n = shape.Length;
        // A scalar shape leaves dest unchanged.
        if (n > 0)
        {
          long acc = idx;
          for (int i = 0, n1 = n - 1; i < n1; ++i)
          {
            // Digits are peeled from the last axis; e.g. shape [2,3], index 5 gives key [1,2]. The
            // first axis takes the rest unreduced.
            dest[n - i - 1] = (int)((acc % shape[n - i - 1]));
            acc /= shape[n - i - 1];
          }
          dest[0] = (int)acc;
        }
      }

      public static string IndexToString(int[] shape, long key)
      {
        int n = shape.Length;
        evnerel.fusion.Utils.StringBuffer sb = new evnerel.fusion.Utils.StringBuffer();
        // Scalar shapes always print as "0".
        if (n == 0) return "0";
        // The one-dimensional case prints the index as a double.
        if (n == 1) return sb.A((double)key).ToString();

        long acc = key;
        int[] idx = new int[n];
        for (int i = 1, n1 = n; i < n1; ++i)
        {
          idx[n - i] = (int)((acc % shape[n - i]));
          acc /= shape[n - i];
        }
        idx[0] = (int)acc;
        sb.A(idx[0]);
        for (int i = 1, n1 = n; i < n1; ++i)
          sb.A(",").A(idx[i]);

        return sb.ToString();
      }

      /// <summary>
      /// Convert a set key to a parseable string
      /// </summary>
      /// <param name="key">The key to convert</param>
      /// <returns>An index string</returns>
      public static string KeyToString(int[] key)
      {
        evnerel.fusion.Utils.StringBuffer sb = new evnerel.fusion.Utils.StringBuffer();
        // An empty key would throw here.
        sb.A(key[0]);
        for (int i = 1, n1 = key.Length; i < n1; ++i)
          sb.A(",").A(key[i]);
        return sb.ToString();
      }

      public static void IndexToKey(int[] shape, long key, int[] res)
      {
        int n = shape.Length;
        // With one axis the index is the key; an empty shape runs the general path and writes
        // res[0], which would fail on an empty array.
        if (n == 1)
        {
          res[0] = (int)(key);
          return;
        }

        long acc = key;
        for (int i = 1, n1 = n; i < n1; ++i)
        {
          res[n - i] = (int)((acc % shape[n - i]));
          acc /= shape[n - i];
        }
        res[0] = (int)acc;
      }

      public static long[] Strides(int[] shape)
      {
        int n = shape.Length;
        long[] temp = new long[n];
        // An empty shape would throw here.
        temp[n - 1] = 1;
        for (int i = 1, n1 = n; i < n1; ++i)
          temp[n - i - 1] = temp[n - i] * shape[n - i];
        return temp;
      }

      /// <summary>
      /// Compute the concatenated shape of two sets.
      /// </summary>
      /// <returns>The shape array the concatenation of two sets</returns>
      public static int[] Make(int[] set1, int[] set2)
      {
        int[] shape = new int[set1.Length + set2.Length];
        for (int i = 0, n = set1.Length; i < n; ++i) shape[i] = set1[i];
        for (int i = 0, n = set2.Length; i < n; ++i) shape[set1.Length + i] = set2[i];
        return shape;
      }

      /// <summary>
      /// Shape from array
      /// </summary>
      /// <param name="sizes">Array to copy</param>
      /// <returns>A copy of the Array</returns>
      public static int[] Make(int[] sizes)
      {
        // Copies the whole array; q is the start offset and is 0.
        int i = 0; int q = 0; int n = sizes.Length; int[] v = new int[n > q ? n - q : 0]; for (int p = q; p < n; p++) { v[i] = sizes[p]; i++; } return v;
      }

      /// <summary>
      /// Define the shape of a three dimensional set
      /// </summary>
      /// <param name="s1">First elements</param>
      /// <param name="s2">Second elements</param>
      /// <param name="s3">Third elements</param>
      /// <returns>Returns a 3D set</returns>
      public static int[] Make(int s1, int s2, int s3)
      {
        return new int[] { s1, s2, s3 };
      }

      /// <summary>
      /// Define the shape of a two dimensional set
      /// </summary>
      /// <param name="s1">First elements</param>
      /// <param name="s2">Second elements</param>
      /// <returns>Returns a set</returns>
      public static int[] Make(int s1, int s2)
      {
        return new int[] { s1, s2 };
      }

      /// <summary>
      /// Define the shape of an one dimensional set
      /// </summary>
      /// <param name="sz">First elements</param>
      /// <returns>Returns a set</returns>
      public static int[] Make(int sz)
      {
        return new int[] { sz };
      }

      /// <summary>
      /// Define the shape of a scalar set
      /// </summary>
      /// <returns>Returns a set</returns>
      public static int[] Scalar()
      {
        return new int[] { };
      }

      /// <summary>
      /// The shape of a name list is a single axis with one entry per name.
      /// </summary>
      public static int[] Make(String[] names)
      {
        return new int[] {names.Length};
      }
    }
  }
}
