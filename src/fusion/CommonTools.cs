/*
 * Array helpers for sparse-matrix work: resizing primitive arrays, binary searches over ascending
 * arrays, stepping a multi-dimensional index, and counting-sort passes over (row, column, value)
 * triplets. The TransposeTriplets overloads expect input already grouped by ascending row. They
 * return the transpose ordered by new row, then new column. TripletSort takes any order, sorts by
 * row then column with two stable counting passes, and sums duplicates. ArgMSort orders an index
 * permutation by the values it points at, and ArgQsort hands sorting to Tools.Argsort. Triplet
 * results come back through slot 0 of caller-supplied jagged arrays.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
public class CommonTools
{

  /// <summary>
  /// Returns the input array itself when the size already matches. Otherwise it returns a new array
  /// holding the first min(old, new) entries, and slots past the old length stay zero.
  /// </summary>
  public static long[] Resize(long[] values,
                              int newsize)
  {
    if (newsize == values.Length)
      return values;

    long[] res = new long[newsize];
    if (newsize > values.Length)
      Tools.Arraycopy(values, 0, res, 0, values.Length);
    else
      Tools.Arraycopy(values, 0, res, 0, newsize);

    return res;
  }

  /// <summary>
  /// Same contract as the long overload.
  /// </summary>
  public static int[] Resize(int[] values,
                             int newsize)
  {
    if (newsize == values.Length)
      return values;

    int[] res = new int[newsize];
    if (newsize > values.Length)
      Tools.Arraycopy(values, 0, res, 0, values.Length);
    else
      Tools.Arraycopy(values, 0, res, 0, newsize);

    return res;
  }

  /// <summary>
  /// Same contract as the long overload.
  /// </summary>
  public static double[] Resize(double[] values,
                                int newsize)
  {
    if (newsize == values.Length)
      return values;

    double[] res = new double[newsize];
    if (newsize > values.Length)
      Tools.Arraycopy(values, 0, res, 0, values.Length);
    else
      Tools.Arraycopy(values, 0, res, 0, newsize);

    return res;
  }

  #region Sorting subroutines

  /// <summary>
  /// Exact search in a non-empty ascending array, returning an index holding target or -1. The two
  /// ends are tested first, then the loop keeps target strictly between values[low] and
  /// values[high] until they are adjacent. Example: {1,3,5,7} with target 5 checks 1 and 7, then m
  /// = 2 hits.
  /// </summary>
  public static int BinarySearch(int[] values,
                                 int target)
  {
    int low = 0, high = values.Length;

    if (values[low] == target) return low;
    if (values[high - 1] == target) return high - 1;

    while (low < high - 1)
    {
      int m = (high + low) / 2;
      if (target < values[m])
        high = m;
      else if (target > values[m])
        low = m;
      else
        return m;
    }

    return -1;
  }

  /// <summary>
  /// Accepts the lower-bound position only when it actually holds target. A position equal to
  /// Length means every value is smaller.
  /// </summary>
  public static int BinarySearch(long[] values,
                                 long target)
  {
    int idx = BinarySearchL(values, target);
    if (idx < values.Length && values[idx] == target)
      return idx;
    else
      return -1;
  }

  /// <summary>
  /// Upper bound: returns the first index whose value exceeds target, or Length when none does,
  /// keeping values[low] &lt;= target in the loop. Example: {1,3,3,5} with target 3 moves low to 2
  /// at m = 2, then high to 3 at m = 3, returning 3.
  /// </summary>
  public static int BinarySearchR(long[] values,
                                  long target)
  {
    int low = 0, high = values.Length;
    if (values[low] > target)
      return low;

    while (low < high - 1)
    {
      int m = (high + low) / 2;
      if (target >= values[m])
        low = m;
      else
        high = m;
    }
    return high;
  }

  /// <summary>
  /// Lower bound: returns the first index whose value is at least target, or Length when all are
  /// smaller, keeping values[low] &lt; target in the loop. Example: {1,3,3,5} with target 3 shrinks
  /// high from 4 to 2 to 1 and returns 1.
  /// </summary>
  public static int BinarySearchL(long[] values,
                                  long target)
  {
    int low = 0, high = values.Length;

    if (target <= values[low])
      return low;

    while (low < high - 1)
    {
      int m = (high + low) / 2;
      if (values[m] < target)
        low = m;
      else
        high = m;
    }
    return high;
  }

  //---------------------------

  public static void NdIncr(int[] ndidx,
                            int[] first,
                            int[] last)
  {
    // Advances ndidx like an odometer over the box [first, last): the last digit is incremented,
    // and any digit reaching its bound resets to first and carries left. Digit 0 never wraps, so
    // after the final combination ndidx[0] equals last[0], which callers can test to stop.
    // Example: first {0,0}, last {2,3} turns {0,2} into {1,0}.
    int idx = ndidx.Length - 1;
    ndidx[idx]++;
    while (idx > 0 && ndidx[idx] >= last[idx])
    {
      ndidx[idx] = first[idx];
      ndidx[--idx] += 1;
    }
  }

  //---------------------------

  public static void
  TransposeTriplets(int[] subi, int[] subj, double[] val,
                    long[][] tsubi_, long[][] tsubj_, double[][] tval_,
                    long nelm,
                    int dimi, int dimj)
  {
    // Transposes triplets whose entries are grouped by ascending row. After counting and the
    // prefix sums, counti[i+1] is the number of entries in rows below i, so [counti[i+1],
    // counti[i+2]) are row i's positions in the input. Likewise countj[j+1] is the first output
    // slot for column j.
    long[] counti = new long[dimi + 2]; // two extra entries up front -> easier to build prefix sums later
    long[] countj = new long[dimj + 2]; // two extra entries up front -> easier to build prefix sums later

    for (long i = 0; i < nelm; i++)
    {
      countj[subj[(int)i] + 2]++;
      counti[subi[(int)i] + 2]++;
    }

    // Build prefix sums
    for (int i = 1; i <= dimi; i++)
      counti[i + 1] += counti[i];
    for (int j = 1; j < dimj; j++)
      countj[j + 1] += countj[j];

    long[] tsubi = new long[nelm];
    long[] tsubj = new long[nelm];
    double[] tval = new double[nelm];
    // Rows are scattered in ascending order into per-column slots, so the output is ordered by
    // column and, within a column, by row. Example: (0,1,a),(1,0,b),(1,1,c) with dimi = dimj = 2
    // lands as (1,0,b),(0,1,a),(1,1,c).
    for (int i = 0, I = dimi; i < I; i++)
      for (long k = counti[i + 1], K = counti[i + 2]; k < K; k++)
      {
        int j = subj[(int)k]; long p = countj[j + 1];
        tsubi[(int)p] = i;
        tsubj[(int)p] = j;
        tval[(int)p] = val[(int)k];
        countj[j + 1] = p + 1;
      }

    // The index arrays are stored swapped, making the old column the new row; the example above
    // comes back as (0,1,b),(1,0,a),(1,1,c).
    tsubi_[0] = tsubj;
    tsubj_[0] = tsubi;
    tval_[0] = tval;
  }


  public static void
  TransposeTriplets(int[] subi, int[] subj, double[] val,
                    int[][] tsubi_, int[][] tsubj_, double[][] tval_,
                    long nelm,
                    int dimi, int dimj)
  {
    // Counting sort
    long[] counti = new long[dimi + 2]; // two extra entries up front -> easier to build prefix sums later
    long[] countj = new long[dimj + 2]; // two extra entries up front -> easier to build prefix sums later

    for (long i = 0; i < nelm; i++)
    {
      countj[subj[(int)i] + 2]++;
      counti[subi[(int)i] + 2]++;
    }

    // Build prefix sums
    for (int i = 1; i <= dimi; i++)
      counti[i + 1] += counti[i];
    for (int j = 1; j < dimj; j++)
      countj[j + 1] += countj[j];

    int[] tsubi = new int[nelm];
    int[] tsubj = new int[nelm];
    double[] tval = new double[nelm];
    // Same row-order scatter as the long overload; the swapped stores below return the transpose
    // with int indexes.
    for (int i = 0; i < dimi; ++i)
      for (long k = counti[i + 1], K = counti[i + 2]; k < K; ++k)
      {
        int j = subj[(int)k]; long p = countj[j + 1];
        tsubi[(int)p] = i;
        tsubj[(int)p] = j;
        tval[(int)p] = val[(int)k];
        countj[j + 1] = p + 1;
      }


    tsubi_[0] = tsubj;
    tsubj_[0] = tsubi;
    tval_[0] = tval; // assign arrays
  }

  // The entries are (subi,subj,val) triplets. 
  // They are sorted by the first row (subi) while equal subi,subj,val terms (subi==subi0 && subj==subj0) 
  // are summed up to give a value which may not be 0.

  public static void
  TripletSort(int[] subi, int[] subj, double[] val,
              int[][] tsubi_, int[][] tsubj_, double[][] tval_,
              long nelm,
              int dimi, int dimj)
  {
    // Sort such that resulting subi[i] is nondecreasing 
    // and for equal subi,subj subi[i],subj[i] is nondecreasing (used only internally). 

    int[] subiperm = new int[nelm];

    // First stable counting pass: subiperm lists original positions ordered by column. After the
    // scatter loop, each countj[j+1] has advanced to the end of column j, so [countj[j],
    // countj[j+1]) spans column j in the next pass.
    long[] countj = new long[dimj + 2]; // two extra entries up front -> easier to build prefix sums later
    for (long i = 0, I = nelm; i < I; i++)
      countj[subj[(int)i] + 2]++;
    for (int i = 1, I = dimj; i < I; i++)
      countj[i + 1] += countj[i];

    for (int i = 0, I = (int)nelm; i < I; ++i)
    {
      int j = subj[i]; long pos = countj[j + 1];
      subiperm[(int)pos] = i;
      countj[j + 1]++;
    }

    // Get the sizes of the individual subsets = #elements with the same first cofficient
    long[] counti = new long[dimi + 2];
    int[] permi2buck = new int[nelm];

    for (int i = 0; i < nelm; i++)
      counti[subi[i] + 2]++;
    // Afterwards counti[i+1] is the number of entries with row below i, which is the first slot of
    // row i's bucket.
    for (int i = 0; i < dimi; i++)
      counti[i + 1] += counti[i];

    // Second stable pass walks the columns in order and drops each entry into its row bucket. This
    // leaves permi2buck ordered by row, then column, with equal pairs adjacent.
    for (int j = 0; j < dimj; j++)
      for (long k = countj[j], K = countj[j + 1]; k < K; k++)
      {
        int i = subi[subiperm[(int)k]];
        permi2buck[(int)counti[i + 1]] = subiperm[(int)k];
        counti[i + 1]++;
      }

    // Get number of unique indexes
    int nunique = 1;
    {
      // Counts distinct adjacent (row, column) runs. At least one entry is required, since the
      // first is read unconditionally.
      int i0 = subi[permi2buck[0]];
      int j0 = subj[permi2buck[0]];
      for (int i = 1; i < nelm; ++i)
      {
        int p1 = permi2buck[i];
        if (i0 != subi[p1] || j0 != subj[p1])
        {
          i0 = subi[p1];
          j0 = subj[p1];
          nunique++;
        }
      }
    }

    // Allocate arrays for the result
    int[] i_ = new int[nunique];
    int[] j_ = new int[nunique];
    double[] value = new double[nunique];

    // Now combine terms
    {
      // Each run of equal pairs collapses into one output entry whose value is the sum, kept even
      // when it is zero. Example: (1,0,2.0),(0,1,1.0),(1,0,3.0) gives (0,1,1.0),(1,0,5.0).
      int p0 = permi2buck[0];
      i_[0] = subi[p0];
      j_[0] = subj[p0];
      value[0] = val[p0];

      int k = 1;
      for (long i = 1, I = nelm; i < I; ++i)
      {
        int p1 = permi2buck[i];
        if (i_[k - 1] == subi[p1] && j_[k - 1] == subj[p1])
        {
          value[k - 1] += val[p1];
        }
        else
        {
          i_[k] = subi[p1];
          j_[k] = subj[p1];
          value[k] = val[p1];
          k++;
        }
      }
    }

    tsubi_[0] = i_;
    tsubj_[0] = j_;
    tval_[0] = value;
  }



  /// <summary>
  /// Bottom-up merge sort of the permutation idx by vals[idx]. Each pass doubles the run width and
  /// alternates direction between idx and the buffer idxt. After an odd number of passes the result
  /// sits in idxt and is copied back; lengths 0 and 1 make no pass.
  /// </summary>
  public static void  ArgMSort(int[] idx, int[] vals)
  {
    int[] idxt = new int[idx.Length];
    bool odd_swaps = false;
    for (int width = 1; width < idx.Length; width *= 2)
    {
      odd_swaps = !odd_swaps;
      for (int i = 0; i < idx.Length; i += width * 2)
        if (odd_swaps)
          MergeInto(idx, idxt, vals, i, i + width, i + 2 * width);
        else
          MergeInto(idxt, idx, vals, i, i + width, i + 2 * width);
    }

    if (odd_swaps) Tools.Arraycopy(idxt, 0, idx, 0, idx.Length);
  }
  /// <summary>
  /// Merges runs [si0, si1) and [si1, si2) of src into the same range of tgt, clamping both bounds
  /// to the array length. A lone trailing run is copied unchanged. On equal values the right run's
  /// element goes first, so ties do not keep input order.
  /// </summary>
  private static void MergeInto(int[] src, int[] tgt, int[] vals,
                                int si0,
                                int si1_,
                                int si2_)
  {
    int si2 = si2_ > src.Length ? src.Length : si2_;
    int si1 = (si1_ > si2) ? si2 : si1_;

    // Only one chunk - copy over
    if (si1 == si2)
    {
      Tools.Arraycopy(src, si0, tgt, si0, si1 - si0);
      return;
    }

    int i0 = si0, i1 = si1, ti = si0;
    for (; i0 < si1 && i1 < si2; ++ti)
    {
      if (vals[src[i0]] < vals[src[i1]])
      { tgt[ti] = src[i0]; ++i0; }
      else
      { tgt[ti] = src[i1]; ++i1; }
    }

    while (i0 < si1)
    { tgt[ti] = src[i0]; ++i0; ++ti; }

    while (i1 < si2)
    { tgt[ti] = src[i1]; ++i1; ++ti; }


  }

  /// <summary>
  /// Delegates to Tools.Argsort over first and last, passing the second key array only when it is
  /// not null.
  /// </summary>
  public static void ArgQsort(long[] idx,
                              long[] vals1,
                              long[] vals2,
                              long first,
                              long last)
  {
    if (vals2 == null)
      Tools.Argsort(idx, vals1, first, last);
    else
      Tools.Argsort(idx, vals1, vals2, first, last);
  }

  /// <summary>
  /// Int-keyed variant of the same dispatch.
  /// </summary>
  public static void ArgQsort(long[] idx,
                              int[] vals1,
                              int[] vals2,
                              long first,
                              long last)
  {
    if (vals2 == null)
      Tools.Argsort(idx, vals1, first, last);
    else
      Tools.Argsort(idx, vals1, vals2, first, last);
  }
  #endregion
}
}
