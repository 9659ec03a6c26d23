/*
 * Static helpers for building and reshaping index and value arrays: offset copies, fill and range
 * builders, element-wise vector arithmetic, comma joining, invariant-culture number parsing and
 * sorting. Several sorts reorder a permutation array in place and touch only its half-open slice
 * [first,last). They compare keys looked up through the permutation's entries in separate value
 * arrays, not the entries themselves. The private partition and recursion routines follow that
 * scheme with two int key arrays, and the comparer classes order indices by one or two key arrays.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace evnerel.fusion.Utils {
/// <summary>
/// Static helpers shared by the modeling layer; only RandInt keeps state between calls.
/// </summary>
public class Tools
{
  /// <summary>
  /// True when both are null or both hold the same characters; null on just one side gives false.
  /// </summary>
  public static bool
  Equals(string a, string b)
  {
    return a == b || (a != null && a.Equals(b));
  }

  /// <summary>
  /// Copies size elements from src, starting at srcoffset, into tgt starting at tgtoffset, and
  /// returns tgt; a range running past either array throws.
  /// </summary>
  public static int[]
  Arraycopy(int[] src,int srcoffset,
            int[] tgt,int tgtoffset,int size)
  {
    Array.Copy(src,srcoffset,tgt,tgtoffset,size);
    return tgt;
  }

  public static long[]
  Arraycopy(long[] src,int srcoffset,
            long[] tgt,int tgtoffset, int size)
  {
    Array.Copy(src,srcoffset,tgt,tgtoffset,size);
    return tgt;
  }

  public static double[]
  Arraycopy(double[] src,int srcoffset,
            double[] tgt,int tgtoffset, int size)
  {
    Array.Copy(src,srcoffset,tgt,tgtoffset,size);
    return tgt;
  }

  /// <summary>
  /// The long overloads cast offsets and size to int, so each must fit in an int.
  /// </summary>
  public static int[]
  Arraycopy(int[] src,long srcoffset,
            int[] tgt,long tgtoffset,long size)
  {
    Array.Copy(src,(int)srcoffset,tgt,(int)tgtoffset,(int)size);
    return tgt;
  }

  public static long[]
  Arraycopy(long[] src,long srcoffset,
            long[] tgt,long tgtoffset, long size)
  {
    Array.Copy(src,(int)srcoffset,tgt,(int)tgtoffset,(int)size);
    return tgt;
  }

  public static double[]
  Arraycopy(double[] src,long srcoffset,
            double[] tgt,long tgtoffset, long size)
  {
    Array.Copy(src,(int)srcoffset,tgt,(int)tgtoffset,(int)size);
    return tgt;
  }


  // ARRAYS
  public static double[] Arraycopy(double[] a)
  { var b = new double[a.Length]; Array.Copy(a,b,a.Length);  return b;}
  /// <summary>
  /// Each copy is a new array of the same length; the string overload copies references to the same
  /// strings.
  /// </summary>
  public static int[] Arraycopy(int[] a)
  { var b = new int[a.Length]; Array.Copy(a,b,a.Length);  return b;}
  public static long[] Arraycopy(long[] a)
  { var b = new long[a.Length]; Array.Copy(a,b,a.Length);  return b;}
  public static string[] Arraycopy(string[] a)
  { var b = new string[a.Length]; Array.Copy(a,b,a.Length);  return b;}

  // MATRICES
  public static int Matrixwidth(double[][] m)  { return m[0].Length; }
  public static int Matrixheight(double[][] m) {return m.Length; }
  /// <summary>
  /// Width is read from row 0 only, so an empty outer array throws and rows of other lengths go
  /// unchecked.
  /// </summary>
  public static int Matrixwidth(Matrix[][] m) { return m[0].Length; }
  public static int Matrixheight(Matrix[][] m) {return m.Length; }


  // Remainder of a modulo m that is never negative: PosMod(-1,3) gives 2.
  public static int PosMod(int a, int m) { int r = a % m; return r < 0 ? r + m : r; }

  // VECTORS
  public static int[]
  Range(int last)
  {
    // Yields 0..last-1; last 0 gives an empty array, and a negative last throws when the array is
    // allocated.
    var res = new int[last];

    for (int i = 0; i < last; ++i)
      res[i] =i;
    return res;
  }

  public static int[]
  Range(int from,int to)
  {
    // Half-open range that includes from and leaves out to, counting down when from is larger:
    // Range(2,5) is [2,3,4], Range(5,2) is [5,4,3], and equal bounds give an empty array.
    if (from <= to)
    {
      var res = new int[to-from];
      for (int i = from,j =0; i < to; ++i,++j)
        res[j] = i;
      return res;
    }
    else
    {
      var res = new int[from-to];
      for (int i = from,j =0; i > to; --i,++j)
        res[j] = i;
      return res;
    }
  }

  public static int[]
  Range(int from,int to,int step)
  {
    // Length is (to-from-1)/step+1, the number of steps that stay short of to: Range(0,10,3) gets
    // 9/3+1 = 4 slots for [0,3,6,9], and Range(10,0,-4) gets 9/4+1 = 3 for [10,6,2]. A step
    // pointing away from to, or a zero step between unequal bounds, throws UnexpectedError.
    if (from < to && step > 0)
    {
      var res = new int[(to - from - 1)/step+1];
      for (int i = from,j = 0; i < to; i+= step,++j)
        res[j] = i;
      return res;
    }
    else if (from > to && step < 0)
    {
      var res = new int[(from-to-1)/-step+1];
      for (int i = from,j = 0; i > to; i+=step,++j)
        res[j] = i;
      return res;
    }
    else if (from == to)
      return new int[] {};
    else
      throw new UnexpectedError("invalid integer range specified");
  }

  /// <summary>
  /// The long overloads follow the int ones, with the same half-open bounds, the same length
  /// formula and the same errors.
  /// </summary>
  public static long[] Range(long last)
  {
    var res = new long[last];

    for (int i = 0; i < last; ++i)
      res[i] =i;
    return res;
  }

  public static long[]
  Range(long from,long to)
  {
    if (from <= to)
    {
      var res = new long[to-from];
      for (long i = from,j =0; i < to; ++i,++j)
        res[j] = i;
      return res;
    }
    else
    {
      var res = new long[from-to];
      for (long i = from,j =0; i > to; --i,++j)
        res[j] = i;
      return res;
    }
  }

  public static long[]
  Range(long from,long to,long step)
  {
    if (from < to && step > 0)
    {
      var res = new long[(to - from - 1)/step+1];
      for (long i = from,j = 0; i < to; i+= step,++j)
        res[j] = i;
      return res;
    }
    else if (from > to && step < 0)
    {
      var res = new long[(from-to-1)/-step+1];
      for (long i = from,j = 0; i > to; i+=step,++j)
        res[j] = i;
      return res;
    }
    else if (from == to)
      return new long[] {};
    else
      throw new UnexpectedError("invalid integer range specified");
  }


  /// <summary>
  /// New double arrays start at 0.0, so no fill loop is needed.
  /// </summary>
  public static double[] Zeros(int num) { return new double[num]; }
  
  public static double[][] Zeros(int dimi, int dimj) { return null; }

  public static double[] Ones(int num) { return Makevector(1.0,num); }
  
  /// <summary>
  /// Fills num copies of val; num 0 gives an empty array.
  /// </summary>
  public static double[]
  Makevector(double val,int num)
  {
    var res = new double[num];
    for (int i = 0; i < num; ++i)
      res[i] = val;
    return res;
  }

  public static int[]
  Makevector(int val,int num)
  {
    var res = new int[num];
    for (int i = 0; i < num; ++i)
      res[i] = val;
    return res;
  }

  public static long[]
  Makevector(long val,int num)
  {
    var res = new long[num];
    for (int i = 0; i < num; ++i)
      res[i] = val;
    return res;
  }

  public static int[]
  Repeatrange(int first, int last, int num)
  {
    // Repeats the run first..last-1 num times end to end, with j running across all copies:
    // Repeatrange(2,5,2) gives [2,3,4,2,3,4].
    int size = last-first;
    var res  = new int[size*num];
    {
      int
        i =0,
        j =0;
      for (;i < num;++i)
        for (int k =0;k < size; ++k)
        {
          res[j] = k+first;
          ++j;
        }
    }
    return res;
  }

  public static long[]
  Repeatrange(long first, long last, long num)
  {
    long size = last-first;
    var res  = new long[size*num];
    {
      long
        i =0,
        j =0;
      for (;i < num;++i)
        for (long k =0;k < size; ++k)
        {
          res[j] = k+first;
          ++j;
        }
    }
    return res;
  }

  public static double[]
  Vectoradd(double[] lhs, double[] rhs)
  {
    // Result length comes from lhs, so rhs must be at least as long and any extra rhs entries are
    // ignored; Vectorsub and Dot work the same way.
    var res = new double[lhs.Length];

    for (int i = 0; i < lhs.Length; ++i)
      res[i] = lhs[i]+rhs[i];
    return res;
  }

  public static double[]
  Vectorsub(double[] lhs, double[] rhs)
  {
    var res = new double[lhs.Length];

    for(int i = 0; i < lhs.Length; ++i)
      res[i] = lhs[i] - rhs[i];

    return res;
  }

  public static double[]
  Vectorneg(double[] rhs)
  {
    var res = new double[rhs.Length];

    for (int i = 0; i < rhs.Length; ++i)
      res[i] = -rhs[i];
    return res;
  }

  public static double
  Dot(double[] lhs, double[] rhs)
  {
    var res = 0.0;

    for (int i = 0; i < lhs.Length; ++i)
      res += lhs[i]*rhs[i];
    return res;
  }

  public static double
  Sum(double[] rhs)
  {
    // An empty array sums to 0.0.
    var res = 0.0;

    for (int i = 0; i < rhs.Length; ++i)
      res += rhs[i];
    return res;
  }



  // STRINGS

  public static string
  Stringvalue(int val)
  {
    return val.ToString();
  }

  public static string
  Stringvalue(long val)
  {
    return val.ToString();
  }

  public static string
  Joinvals(int [] vals)
  {
    // vals[0] is read before the loop, so an empty array throws; [1,2,3] gives "1,2,3" with no
    // brackets.
    StringBuilder sb = new StringBuilder();
    sb.Append(vals[0]);
    for (int i = 1; i< vals.Length; ++i)
    {
      sb.Append(',');
      sb.Append(vals[i]);
    }
    return sb.ToString();
  }

  public static string
  Joinvals(string[] vals)
  {
    StringBuilder sb = new StringBuilder();
    sb.Append(vals[0]);
    for (int i = 1; i< vals.Length; ++i)
    {
      sb.Append(',');
      sb.Append(vals[i]);
    }
    return sb.ToString();
  }



  private static int
  qsortCmp(int v1_0,int v1_1,
           int v2_0,int v2_1)
  {
    // Orders pairs by first value, then second: (1,5) against (1,7) gives -1, and equal pairs give
    // 0.
    if (v1_0 < v2_0) return -1;
    else if (v1_0 > v2_0) return +1;
    else if (v1_1 < v2_1) return -1;
    else if (v1_1 > v2_1) return +1;
    else return 0;
  }

  private static void
  qsortSwap(long [] idx,int i, int j)
  {
    var tmp = idx[i];
    idx[i] = idx[j];
    idx[j] = tmp;
  }

  private static int
  qsortPartition(long [] idx,
                  int [] vals1,int [] vals2,
                  int first,int last,
                  int pivotIndex)
  {
    // Partitions idx[first..last) around the pair at pivotIndex and returns the pivot's final
    // slot, with keys read as vals1[idx[k]] and vals2[idx[k]]. Example: keys (3,0),(1,0),(2,0)
    // with pivotIndex 1: the pivot moves to slot 2, neither other key is <= (1,0), storeIndex
    // stays 0, and the final swap puts the pivot in slot 0, which is returned.
    int
      pivotVal1 = vals1[idx[pivotIndex]],
      pivotVal2 = vals2[idx[pivotIndex]]
      ;

    // Parking the pivot in slot last-1 keeps it out of the scan, which stops before that slot.
    qsortSwap(idx,pivotIndex,last-1);

    // Indexes first..storeIndex-1 are
    // in the lower part. Indexes storeIndex..last-1 are
    // either undiscovered in the upper part
    int storeIndex = first;
    // Keys equal to the pivot count as lower because the test is <= 0.
    for (int i = first; i < last-1; ++i)
      if (qsortCmp(vals1[idx[i]],vals2[idx[i]],
                   pivotVal1,pivotVal2) <= 0)
      {
        qsortSwap(idx,i,storeIndex);
        ++storeIndex;
      }

    qsortSwap(idx,storeIndex,last-1); //  Move pivot to its final place
    return storeIndex;
  }


  // Sorts based on index arrays.
  private static void
  arg_qsort(long [] idx,
            int []vals1 ,int []vals2,
            int first,int last)
  {
    // Recursion on the left part stops at pivotIndex as an exclusive end, so the pivot itself
    // stays in place.
    if (last > first)
    {
      // The middle element is the pivot: first 0 and last 5 give slot 2.
      int pivotIndex = first+(last-first)/2;

      pivotIndex = qsortPartition(idx,vals1,vals2,first,last,pivotIndex);

      arg_qsort(idx,vals1,vals2,first,pivotIndex);
      arg_qsort(idx,vals1,vals2,pivotIndex+1,last);
    }
  }

  // Sorts based on index arrays.
  private static void
  arg_qsort2(long [] idx,int []vals1 ,int []vals2,
             int first,int last)
  {
    // Slices of fewer than two entries stay as they are. Otherwise the key of idx[first] is the
    // pivot: j moves left over larger keys, i moves right over smaller ones, and a pair out of
    // place is swapped.
    if (first < last-1)
    {
      // The pivot key is copied out because idx[first] itself may be swapped during the scan.
      long tmp = idx[first];
      var pval1 = vals1[tmp];
      var pval2 = vals2[tmp];

      int i = first,j = last - 1;
      while (i < j)
      {
        while (vals1[idx[j]] > pval1 ||
               (vals1[idx[j]] == pval1 && vals2[idx[j]] > pval2))
          --j;
        while (vals1[idx[i]] < pval1 ||
               (vals1[idx[i]] == pval1 && vals2[idx[i]] < pval2))
          ++i;

        if (i < j)
        {
          tmp = idx[i];
          idx[i] = idx[j];
          idx[j] = tmp;
          --j;
        }
      }

      // The slice is split after j, and both parts are sorted by arg_qsort.
      arg_qsort(idx,vals1,vals2,first,j+1);
      arg_qsort(idx,vals1,vals2,j+1,last) ;
    }
  }


  /// <summary>
  /// Compares two indices by a[i] and a[j] and gives -1, 0 or 1 by comparison rather than
  /// subtraction, so values far apart cannot overflow the result.
  /// </summary>
  private class cmpints1 : IComparer<long>
  {
    private int [] a;
    public cmpints1(int[] a_) {a = a_;}
    public int Compare(long i, long j)
    {
      return (a[i] < a[j]) ? -1 :
      ((a[i] > a[j]) ? 1 : 0) ;
    }
  }

  /// <summary>
  /// Orders indices by a and breaks ties by b.
  /// </summary>
  private class cmpints2 : IComparer<long>
  {
    private int [] a,b;
    public cmpints2(int [] a_,int[] b_) {a = a_; b = b_;}
    public int Compare(long i, long j)
    {
      return (a[i] != a[j] ? ((a[i] < a[j]) ? -1 : 1) :
              ((b[i] < b[j]) ? -1 :
               ((b[i] > b[j]) ? 1 : 0))) ;
    }
  }

  private class cmplongs1 : IComparer<long>
  {
    private long [] a;
    public cmplongs1(long[] a_) {a = a_;}
    public int Compare(long i, long j)
    {
      return (a[i] < a[j]) ? -1 :
      ((a[i] > a[j]) ? 1 : 0) ;
    }
  }

  private class cmplongs2 : IComparer<long>
  {
    private long [] a,b;
    public cmplongs2(long [] a_,long[] b_) {a = a_; b = b_;}
    public int Compare(long i, long j)
    {
      return (a[i] != a[j] ? ((a[i] < a[j]) ? -1 : 1) :
              ((b[i] < b[j]) ? -1 :
               ((b[i] > b[j]) ? 1 : 0))) ;
    }
  }


  /// <summary>
  /// last is exclusive: Sort(v,2,5) sorts v[2], v[3] and v[4].
  /// </summary>
  public static void Sort(int [] vals,int first,int last)
  {
    Array.Sort(vals,first,last-first);
  }

  public static void Sort(long [] vals,int first,int last)
  {
    Array.Sort(vals,first,last-first);
  }


  /**
     Get a random number between 0 and max-1 (inclusive).
     Non-deterministic across platforms, but repeatable on
     the same platform for equal seed.
  */
  private static Random randGen = new Random(12);

  /// <summary>
  /// Returns a value in 0..max-1; max 0 returns 0, and a negative max throws
  /// ArgumentOutOfRangeException.
  /// </summary>
  static public int RandInt(int max)
  {
    // One Random with the fixed seed 12 is shared by all calls, so the sequence is repeatable
    // but successive calls differ.
    return randGen.Next(0,max);
  }

  /// <summary>
  /// Parses with the invariant culture. NumberStyles.Integer allows surrounding spaces and a
  /// leading sign but no decimal point or thousands separator, so "1.5", values beyond int and null
  /// all throw ValueConversionError.
  /// </summary>
  static public int ToInt(String v)
  {
    int r;
    if (Int32.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out r)) return r;
    throw new ValueConversionError("Invalid integer value");
  }
  /// <summary>
  /// NumberStyles.Float accepts a sign, a decimal point and an exponent, so "1e3" gives 1000, but
  /// "1,000" throws ValueConversionError.
  /// </summary>
  static public double ToDouble(String v)
  {
    double r;
    if (Double.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r)) return r;
    throw new ValueConversionError("Invalid double value");
  }
  /// <summary>
  /// A negative argument gives NaN.
  /// </summary>
  static public double Sqrt(double v)
  {
    return Math.Sqrt(v);
  }

  public static void
  Argsort<T>(long[] perm,T[] v,long first,long last)
  {
    // Reorders perm[first..last) so the keys v[perm[k]] rise, using T's default ordering. OrderBy
    // is stable, so equal keys keep their earlier order; for example, perm [0,1,2] with v
    // [30,10,20] becomes [1,2,0]. Slices shorter than two are left alone.
    if (last-first > 1)
    {
      var sorted = perm.Skip((int)first).Take((int)(last-first)).
        OrderBy<long,T>((long i) => {return v[i];}).ToArray();

      // The sorted slice is first collected into a new array and then written back starting at
      // position first.
      for (int i = 0; i < sorted.Length;++i)
        perm[i+first] = sorted[i];
    }
  }

  public static void
  Argsort<T>(long[] perm,T[] v0,T[] v1,long first,long last)
  {
    if (last-first > 1)
    {
      // Sorts by v0 and breaks ties by v1, and is stable in the same way.
      var sorted = perm.Skip((int)first).Take((int)(last-first)).
        OrderBy<long,T>((long i) => {return v0[(int)i];}).
        ThenBy<long,T>((long i) => {return v1[(int)i];}).ToArray();
      for (int i = 0; i < sorted.Length;++i)
        perm[i+first] = sorted[i];
    }
  }


  /// <summary>
  /// Stable counting sort of perm[first..last) by v[perm[k]]; every key must lie within
  /// [minval,maxval] or an index falls outside cnts. Example: perm [0,1,2,3], v [2,0,2,1], range
  /// 0..2: counting gives cnts [0,1,1,2], the prefix pass makes it [0,1,2,2], and placing each
  /// entry at cnts[key]++ fills buf with [1,3,0,2].
  /// </summary>
  public static void
  Bucketsort(long[] perm,long first, long last,int[] v,int minval,int maxval)
  {
    // offs is the number of possible key values.
    var offs = maxval-minval+1;
    var n    = last-first;
    // Slot k+1 counts key minval+k, so after the prefix pass slot k holds how many keys are
    // smaller, which is the first buf position for that key. The count for maxval is never needed
    // as a start position, so the prefix loop stops before offs.
    var cnts = new int [offs+1];
    var buf  = new long [last-first];

    // count number of occurrences of each
    for (int i = 0; i < n; ++i)
      ++(cnts[v[perm[i+first]]-minval+1]);

    // compute partial sums
    for (int i = 2; i < offs; ++i)
      cnts[i] += cnts[i-1];

    // sort
    for (int i = 0; i < n; ++i)
      buf[cnts[v[perm[i+first]]-minval]++] = perm[i+first];
    // buf holds the sorted slice from position 0 and is copied back over perm starting at first.
    Array.Copy((long[])(buf),0,perm,(int)(first),(int)(last-first));
  }

  /// <summary>
  /// Same counting sort for long keys.
  /// </summary>
  public static void
  Bucketsort(long[] perm,long first, long last,long[] v,long minval,long maxval)
  {
    var offs = maxval-minval+1;
    var n    = last-first;
    var cnts = new int [offs+1];
    var buf  = new long [last-first];

    // count number of occurrences of each
    for (var i = 0L; i < n; ++i)
      ++(cnts[v[perm[i+first]]-minval+1]);

    // compute partial sums
    for (long i = 2; i < offs; ++i)
      cnts[i] += cnts[i-1];

    // sort
    for (var i = 0L; i < n; ++i)
      buf[cnts[v[perm[i+first]]-minval]++] = perm[i+first];
    Array.Copy(buf,0,perm,(int)(first),(int)(last-first));
  }
}
}
