/*
 * Holds a sparse array of any number of dimensions as parallel lists of linear positions and
 * values, where a position is the row-major offset of a subscript tuple within the shape given by
 * Dims. The two list-based constructors validate their input, test whether the positions already
 * ascend, and then either copy them, merge equal neighbours by summing their values, or order them
 * through a permutation and merge. The matrix constructor instead converts the triplets a Matrix
 * reports to row*columns + column, keeping their order. Outside callers reach the private
 * constructors only through the static Make overloads.
 */
namespace evnerel.fusion
{

 public class NDSparseArray 
 {
  /// <summary>
  /// Values, parallel to Inst.
  /// </summary>
  protected internal double[] Cof ;
  /// <summary>
  /// Row-major linear positions into the shape Dims.
  /// </summary>
  protected internal long[] Inst ;
  /// <summary>
  /// Extent of each dimension.
  /// </summary>
  protected internal int[] Dims ;
  /// <summary>
  /// Product of all Dims, the count of addressable positions; it is accumulated in a long.
  /// </summary>
  protected internal long Size ;
  private NDSparseArray(int[] dims_ , int[,] sub , double[] cof_ ) : base() 
  {
   long[] inst__1 = new long[sub . GetLength(0)];
   // Size starts at 1 so that zero dimensions give the empty product 1.
   Size = 1;
   {
    int __tmpvar__1;
    int __tmpvar__2;
    __tmpvar__1 = 0;
    __tmpvar__2 = dims_ . Length;
    for (int k = __tmpvar__1;k < __tmpvar__2 ; ++ k ) 
    {
     Size = Size * dims_[ k ];
    }
   }
   int nd = dims_ . Length;
   // Each row of sub is one subscript tuple for the value at the same index of cof, and each tuple
   // needs exactly one index per dimension.
   if (sub . GetLength(0) != cof_ . Length) 
   {
    throw new LengthError("Mismatching data array length");
   }
   if (sub . GetLength(1) != nd) 
   {
    throw new IndexError("An index key in sub has wrong length");
   }
   // Every index is checked against 0 <= index < dims_[j] before any position is computed, and a
   // single bad index rejects the whole input.
   bool badidx__1 = false;
   {
    int __tmpvar__3;
    int __tmpvar__4;
    __tmpvar__3 = 0;
    __tmpvar__4 = sub . GetLength(0);
    for (int i = __tmpvar__3;i < __tmpvar__4 ; ++ i ) 
    {
     {
      int __tmpvar__5;
      int __tmpvar__6;
      __tmpvar__5 = 0;
      __tmpvar__6 = sub . GetLength(1);
      for (int j = __tmpvar__5;j < __tmpvar__6 ; ++ j ) 
      {
       if (sub[ i,evnerel.fusion.Utils.Tools.PosMod(j,sub.GetLength(1)) ] < 0 || sub[ i,evnerel.fusion.Utils.Tools.PosMod(j,sub.GetLength(1)) ] >= dims_[ j ]) 
       {
        badidx__1 = true;
       }
      }
     }
    }
   }
   if (badidx__1) 
   {
    throw new IndexError("An index in sub is out of bounds");
   }
   {
    int __tmpvar__7;
    int __tmpvar__8;
    __tmpvar__7 = 0;
    __tmpvar__8 = sub . GetLength(0);
    // Converts each tuple to its row-major offset by Horner's rule; with dims {2,3,4} the tuple
    // (1,2,3) gives ((0*2+1)*3+2)*4+3 = 23, matching 1*12 + 2*4 + 3.
    for (int i = __tmpvar__7;i < __tmpvar__8 ; ++ i ) 
    {
     long val__40 = 0;
     {
      int __tmpvar__9;
      int __tmpvar__10;
      __tmpvar__9 = 0;
      __tmpvar__10 = sub . GetLength(1);
      for (int j = __tmpvar__9;j < __tmpvar__10 ; ++ j ) 
      {
       val__40 = val__40 * dims_[ j ] + sub[ i,evnerel.fusion.Utils.Tools.PosMod(j,sub.GetLength(1)) ];
      }
     }
     inst__1[ i ] = val__40;
    }
   }
   Dims = evnerel.fusion.Utils.Tools.Arraycopy(dims_);
   // One pass tests whether the positions are non-decreasing; zero or one entry always counts as
   // sorted, so the unsorted branch below only ever sees two or more entries.
   bool sorted__17 = true;
   {
    int __tmpvar__11;
    int __tmpvar__12;
    __tmpvar__11 = 1;
    __tmpvar__12 = inst__1 . Length;
    for (int k = __tmpvar__11;k < __tmpvar__12 ; ++ k ) 
    {
     sorted__17 = sorted__17 && inst__1[ evnerel.fusion.Utils.Tools.PosMod(k,inst__1.Length) ] >= inst__1[ evnerel.fusion.Utils.Tools.PosMod(k - 1,inst__1.Length) ];
    }
   }
   if (sorted__17) 
   {
    // In sorted input duplicates are adjacent, so each strict rise between neighbours starts a new
    // unique position; empty input counts 0 and takes the plain copy below.
    int nUniq__1 = inst__1 . Length > 0 ? 1 : 0;
    {
     int __tmpvar__13;
     int __tmpvar__14;
     __tmpvar__13 = 1;
     __tmpvar__14 = inst__1 . Length;
     for (int k = __tmpvar__13;k < __tmpvar__14 ; ++ k ) 
     {
      if (inst__1[ evnerel.fusion.Utils.Tools.PosMod(k - 1,inst__1.Length) ] < inst__1[ evnerel.fusion.Utils.Tools.PosMod(k,inst__1.Length) ]) 
      {
       nUniq__1 = nUniq__1 + 1;
      }
     }
    }
    // With no duplicates, positions and values are kept in the order given.
    if (nUniq__1 == inst__1 . Length) 
    {
     Inst = evnerel.fusion.Utils.Tools.Arraycopy(inst__1);
     Cof = evnerel.fusion.Utils.Tools.Arraycopy(cof_);
    }
    else
    {
     // Otherwise each run of equal positions collapses into one slot holding the sum of its
     // values; positions {2,2,5} with values {1,4,7} become Inst {2,5} and Cof {5,7}.
     Inst = new long[nUniq__1];
     Inst[ 0 ] = inst__1[ 0 ];
     Cof = new double[nUniq__1];
     Cof[ 0 ] = cof_[ 0 ];
     int nuse__1 = 0;
     {
      int __tmpvar__15;
      int __tmpvar__16;
      __tmpvar__15 = 1;
      __tmpvar__16 = inst__1 . Length;
      for (int k = __tmpvar__15;k < __tmpvar__16 ; ++ k ) 
      {
       if (inst__1[ k ] > inst__1[ evnerel.fusion.Utils.Tools.PosMod(k - 1,inst__1.Length) ]) 
       {
        nuse__1 = nuse__1 + 1;
        Inst[ evnerel.fusion.Utils.Tools.PosMod(nuse__1,Inst.Length) ] = inst__1[ k ];
        Cof[ evnerel.fusion.Utils.Tools.PosMod(nuse__1,Cof.Length) ] = cof_[ k ];
       }
       else
       {
        Cof[ nuse__1 ] = Cof[ evnerel.fusion.Utils.Tools.PosMod(nuse__1,Cof.Length) ] + cof_[ k ];
       }
      }
     }
    }
   }
   else
   {
    // perm starts as 0..n-1 and ArgQsort orders it by the positions over [0, n); the counting and
    // merging below read inst__1 and cof_ through perm rather than reordering them.
    long[] perm__1 = evnerel.fusion.Utils.Tools.Range((long)inst__1 . Length);
    CommonTools.ArgQsort(perm__1, inst__1, (long[])null, 0, inst__1 . Length);
    // Starting the count at 1 holds because this branch only runs with two or more entries.
    int nUniq__2 = 1;
    {
     int __tmpvar__17;
     int __tmpvar__18;
     __tmpvar__17 = 1;
     __tmpvar__18 = inst__1 . Length;
     for (int k = __tmpvar__17;k < __tmpvar__18 ; ++ k ) 
     {
      if (inst__1[ evnerel.fusion.Utils.Tools.PosMod((int)perm__1[ evnerel.fusion.Utils.Tools.PosMod(k - 1,perm__1.Length) ],inst__1.Length) ] < inst__1[ evnerel.fusion.Utils.Tools.PosMod((int)perm__1[ evnerel.fusion.Utils.Tools.PosMod(k,perm__1.Length) ],inst__1.Length) ]) 
      {
       nUniq__2 = nUniq__2 + 1;
      }
     }
    }
    Inst = new long[nUniq__2];
    // The first entry in perm order seeds slot 0; each later entry opens a new slot when its
    // position rises or adds its value to the current slot, so positions {5,2,2} with values
    // {7,1,4} also end as Inst {2,5} and Cof {5,7}.
    Inst[ 0 ] = inst__1[ evnerel.fusion.Utils.Tools.PosMod((int)perm__1[ 0 ],inst__1.Length) ];
    Cof = new double[nUniq__2];
    Cof[ 0 ] = cof_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__1[ 0 ],cof_.Length) ];
    int nuse__2 = 0;
    {
     int __tmpvar__19;
     int __tmpvar__20;
     __tmpvar__19 = 1;
     __tmpvar__20 = inst__1 . Length;
     for (int k = __tmpvar__19;k < __tmpvar__20 ; ++ k ) 
     {
      if (inst__1[ evnerel.fusion.Utils.Tools.PosMod((int)perm__1[ k ],inst__1.Length) ] > inst__1[ evnerel.fusion.Utils.Tools.PosMod((int)perm__1[ evnerel.fusion.Utils.Tools.PosMod(k - 1,perm__1.Length) ],inst__1.Length) ]) 
      {
       nuse__2 = nuse__2 + 1;
       Inst[ evnerel.fusion.Utils.Tools.PosMod(nuse__2,Inst.Length) ] = inst__1[ evnerel.fusion.Utils.Tools.PosMod((int)perm__1[ k ],inst__1.Length) ];
       Cof[ evnerel.fusion.Utils.Tools.PosMod(nuse__2,Cof.Length) ] = cof_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__1[ k ],cof_.Length) ];
      }
      else
      {
       Cof[ nuse__2 ] = Cof[ evnerel.fusion.Utils.Tools.PosMod(nuse__2,Cof.Length) ] + cof_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__1[ k ],cof_.Length) ];
      }
     }
    }
   }
  }

  /// <summary>
  /// Takes positions that are already linear, so only their range is checked before the same
  /// sort-and-merge steps as the subscript constructor.
  /// </summary>
  private NDSparseArray(int[] dims_ , long[] inst_ , double[] cof_ ) : base() 
  {
   Size = 1;
   {
    int __tmpvar__21;
    int __tmpvar__22;
    __tmpvar__21 = 0;
    __tmpvar__22 = dims_ . Length;
    for (int k = __tmpvar__21;k < __tmpvar__22 ; ++ k ) 
    {
     Size = Size * dims_[ k ];
    }
   }
   // One value is required for each position.
   if (inst_ . Length != cof_ . Length) 
   {
    throw new LengthError("Mismatching data array length");
   }
   // Each position must satisfy 0 <= position < Size; with dims {2,3}, Size is 6, so positions 0
   // through 5 pass while -1 or 6 rejects the input.
   bool badidx__2 = false;
   {
    int __tmpvar__23;
    int __tmpvar__24;
    __tmpvar__23 = 0;
    __tmpvar__24 = inst_ . Length;
    for (int i = __tmpvar__23;i < __tmpvar__24 ; ++ i ) 
    {
     badidx__2 = badidx__2 || (inst_[ evnerel.fusion.Utils.Tools.PosMod(i,inst_.Length) ] < 0 || !(inst_[ evnerel.fusion.Utils.Tools.PosMod(i,inst_.Length) ] < Size));
    }
   }
   if (badidx__2) 
   {
    throw new IndexError("An index in inst is out of bounds");
   }
   Dims = evnerel.fusion.Utils.Tools.Arraycopy(dims_);
   // Same sortedness test, duplicate merge and permutation path as the subscript constructor,
   // applied to inst_ directly.
   bool sorted__18 = true;
   {
    int __tmpvar__25;
    int __tmpvar__26;
    __tmpvar__25 = 1;
    __tmpvar__26 = inst_ . Length;
    for (int k = __tmpvar__25;k < __tmpvar__26 ; ++ k ) 
    {
     sorted__18 = sorted__18 && inst_[ evnerel.fusion.Utils.Tools.PosMod(k,inst_.Length) ] >= inst_[ evnerel.fusion.Utils.Tools.PosMod(k - 1,inst_.Length) ];
    }
   }
   if (sorted__18) 
   {
    int nUniq__3 = inst_ . Length > 0 ? 1 : 0;
    {
     int __tmpvar__27;
     int __tmpvar__28;
     __tmpvar__27 = 1;
     __tmpvar__28 = inst_ . Length;
     for (int k = __tmpvar__27;k < __tmpvar__28 ; ++ k ) 
     {
      if (inst_[ evnerel.fusion.Utils.Tools.PosMod(k - 1,inst_.Length) ] < inst_[ evnerel.fusion.Utils.Tools.PosMod(k,inst_.Length) ]) 
      {
       nUniq__3 = nUniq__3 + 1;
      }
     }
    }
    if (nUniq__3 == inst_ . Length) 
    {
     Inst = evnerel.fusion.Utils.Tools.Arraycopy(inst_);
     Cof = evnerel.fusion.Utils.Tools.Arraycopy(cof_);
    }
    else
    {
     Inst = new long[nUniq__3];
     Inst[ 0 ] = inst_[ 0 ];
     Cof = new double[nUniq__3];
     Cof[ 0 ] = cof_[ 0 ];
     int nuse__3 = 0;
     {
      int __tmpvar__29;
      int __tmpvar__30;
      __tmpvar__29 = 1;
      __tmpvar__30 = inst_ . Length;
      for (int k = __tmpvar__29;k < __tmpvar__30 ; ++ k ) 
      {
       if (inst_[ k ] > inst_[ evnerel.fusion.Utils.Tools.PosMod(k - 1,inst_.Length) ]) 
       {
        nuse__3 = nuse__3 + 1;
        Inst[ evnerel.fusion.Utils.Tools.PosMod(nuse__3,Inst.Length) ] = inst_[ k ];
        Cof[ evnerel.fusion.Utils.Tools.PosMod(nuse__3,Cof.Length) ] = cof_[ k ];
       }
       else
       {
        Cof[ nuse__3 ] = Cof[ evnerel.fusion.Utils.Tools.PosMod(nuse__3,Cof.Length) ] + cof_[ k ];
       }
      }
     }
    }
   }
   else
   {
    // Only reached with two or more entries, since shorter input always tests as sorted.
    long[] perm__2 = evnerel.fusion.Utils.Tools.Range((long)inst_ . Length);
    CommonTools.ArgQsort(perm__2, inst_, (long[])null, 0, inst_ . Length);
    int nUniq__4 = 1;
    {
     int __tmpvar__31;
     int __tmpvar__32;
     __tmpvar__31 = 1;
     __tmpvar__32 = inst_ . Length;
     for (int k = __tmpvar__31;k < __tmpvar__32 ; ++ k ) 
     {
      if (inst_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__2[ evnerel.fusion.Utils.Tools.PosMod(k - 1,perm__2.Length) ],inst_.Length) ] < inst_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__2[ evnerel.fusion.Utils.Tools.PosMod(k,perm__2.Length) ],inst_.Length) ]) 
      {
       nUniq__4 = nUniq__4 + 1;
      }
     }
    }
    Inst = new long[nUniq__4];
    Inst[ 0 ] = inst_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__2[ 0 ],inst_.Length) ];
    Cof = new double[nUniq__4];
    Cof[ 0 ] = cof_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__2[ 0 ],cof_.Length) ];
    int nuse__4 = 0;
    {
     int __tmpvar__33;
     int __tmpvar__34;
     __tmpvar__33 = 1;
     __tmpvar__34 = inst_ . Length;
     for (int k = __tmpvar__33;k < __tmpvar__34 ; ++ k ) 
     {
      if (inst_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__2[ k ],inst_.Length) ] > inst_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__2[ evnerel.fusion.Utils.Tools.PosMod(k - 1,perm__2.Length) ],inst_.Length) ]) 
      {
       nuse__4 = nuse__4 + 1;
       Inst[ evnerel.fusion.Utils.Tools.PosMod(nuse__4,Inst.Length) ] = inst_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__2[ k ],inst_.Length) ];
       Cof[ evnerel.fusion.Utils.Tools.PosMod(nuse__4,Cof.Length) ] = cof_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__2[ k ],cof_.Length) ];
      }
      else
      {
       Cof[ nuse__4 ] = Cof[ evnerel.fusion.Utils.Tools.PosMod(nuse__4,Cof.Length) ] + cof_[ evnerel.fusion.Utils.Tools.PosMod((int)perm__2[ k ],cof_.Length) ];
      }
     }
    }
   }
  }

  /// <summary>
  /// Builds a two-dimensional sparse array from the triplets a Matrix reports; NumNonzeros sizes
  /// the buffers, so a dense source contributes every cell, zeros included, and no sorting or
  /// merging is done here.
  /// </summary>
  private NDSparseArray(Matrix m ) : base() 
  {
   long nelm__1 = m.NumNonzeros();
   int ncol__1 = m.NumColumns();
   int nrow__1 = m.NumRows();
   double[] cof__1 = new double[nelm__1];
   int[] subj__1 = new int[nelm__1];
   int[] subi__1 = new int[nelm__1];
   m.GetDataAsTriplets(subi__1, subj__1, cof__1);
   // Rows and columns are widened to long before multiplying, so Size is computed in 64 bits.
   Size = (long)m.NumRows() * (long)m.NumColumns();
   Dims = new int[]{ nrow__1,ncol__1 };
   long[] tmpInst__1 = new long[(int)((nelm__1 - 0L > 0L ? nelm__1 - 0L : 0L ))];
   for (int i = 0;i < nelm__1 ; ++ i ) 
   {
    // Position is row*ncol + col with the same widening; in a 3x4 matrix the entry (2, 1) becomes
    // 9.
    tmpInst__1[i] = (long)subi__1[ i ] * (long)ncol__1 + subj__1[ i ];
   }
   Inst = tmpInst__1;
   Cof = cof__1;
  }

  /// <summary>
  /// Each Make overload forwards to the private constructor with the matching argument types.
  /// </summary>
  public static NDSparseArray Make(Matrix m ) 
  {
   return new NDSparseArray(m);
  }

  public static NDSparseArray Make(int[] dims , long[] inst , double[] cof ) 
  {
   return new NDSparseArray(dims, inst, cof);
  }

  public static NDSparseArray Make(int[] dims , int[,] sub , double[] cof ) 
  {
   return new NDSparseArray(dims, sub, cof);
  }
 }
}
