/*
 * Stores a matrix as parallel triplet arrays Subi, Subj and Val, with Nnz counting the stored
 * entries. One constructor validates its input and passes the triplets to CommonTools.TripletSort;
 * the other only filters out zero values and keeps their order. FormPtrb groups entries by row and
 * Get binary-searches on (row, column), so both rely on rows ascending and, within a row, columns
 * ascending. Transpose swaps the row and column arrays, and the dense and triplet readers expand
 * or copy the stored entries.
 */
namespace evnerel.fusion
{

 public class SparseMatrix:Matrix
 {
  protected internal long Nnz ;
  protected internal double[] Val ;
  protected internal int[] Subj ;
  protected internal int[] Subi ;
  protected internal SparseMatrix(int dimi_ , int dimj_ , int[] subi_ , int[] subj_ , double[] val_ , long nelm ) : base(dimi_, dimj_) 
  {
   // nelm says how many leading entries of the input arrays to use; zero or a negative count
   // yields an empty matrix.
   if (nelm > 0) 
   {
    if (subi_ . Length < nelm || subj_ . Length < nelm || val_ . Length < nelm) 
    {
     throw new SparseFormatError("Mismatching arrays in sparse data.");
    }
    // All subscripts are checked before sorting, and any one outside [0, Dimi) x [0, Dimj) rejects
    // the input.
    bool outofbounds__1 = false;
    for (long i = 0, __lim_i = nelm ; i < __lim_i ; ++ i ) 
    {
     if (subi_[ i ] < 0 || subi_[ i ] >= Dimi || subj_[ i ] < 0 || subj_[ i ] >= Dimj) 
     {
      outofbounds__1 = true;
     }
    }
    if (outofbounds__1) 
    {
     throw new SparseFormatError("Subscript out of bounds.");
    }
    // TripletSort hands back its arrays through these one-slot jagged arrays, which act as output
    // parameters.
    int[][] subMaxMin1__ = new int[1][];
    int[][] subMaxMin2__ = new int[1][];
    double[][] valMaxMin__ = new double[1][];
    CommonTools.TripletSort(subi_, subj_, val_, subMaxMin1__, subMaxMin2__, valMaxMin__, nelm, Dimi, Dimj);
    Subi = subMaxMin1__[ 0 ];
    Subj = subMaxMin2__[ 0 ];
    Val = valMaxMin__[ 0 ];
    // Nnz is taken from the length of the array TripletSort returns, not from nelm.
    Nnz = Val . Length;
   }
   else
   {
    Subi = new int[0];
    Subj = new int[0];
    Val = new double[0];
    Nnz = 0;
   }
  }

  /// <summary>
  /// Keeps only values that are above or below zero, so exact zeros and NaN are dropped; entry
  /// order is preserved, and this constructor neither sorts nor checks bounds.
  /// </summary>
  protected internal SparseMatrix(int dimi_ , int dimj_ , int[] subi_ , int[] subj_ , double[] val_ ) : base(dimi_, dimj_) 
  {
   int nz__1 = 0;
   {
    int __tmpvar__1;
    int __tmpvar__2;
    __tmpvar__1 = 0;
    __tmpvar__2 = val_ . Length;
    for (int i = __tmpvar__1;i < __tmpvar__2 ; ++ i ) 
    {
     if (val_[ i ] > 0.0 || val_[ i ] < 0.0) 
     {
      nz__1 = nz__1 + 1;
     }
    }
   }
   // Compaction happens only when some but not all values are nonzero. Otherwise the caller's
   // arrays are stored by reference, so later changes to them show through, and an all-zero input
   // keeps its zero entries.
   if (nz__1 > 0 && nz__1 < subi_ . Length) 
   {
    Subi = new int[nz__1];
    Subj = new int[nz__1];
    Val = new double[nz__1];
    Nnz = nz__1;
    int ptr__1 = 0;
    {
     int __tmpvar__3;
     int __tmpvar__4;
     __tmpvar__3 = 0;
     __tmpvar__4 = val_ . Length;
     for (int i = __tmpvar__3;i < __tmpvar__4 ; ++ i ) 
     {
      if (val_[ i ] < 0.0 || val_[ i ] > 0.0) 
      {
       Val[ ptr__1 ] = val_[ i ];
       Subj[ ptr__1 ] = subj_[ i ];
       Subi[ ptr__1 ] = subi_[ i ];
       ptr__1 = ptr__1 + 1;
      }
     }
    }
   }
   else
   {
    Subi = subi_;
    Subj = subj_;
    Val = val_;
    if (subi_ == null) 
    {
     Nnz = 0;
    }
    else
    {
     Nnz = Subi . Length;
    }
   }
  }

  /// <summary>
  /// Builds a row pointer array of length Dimi+1 where row r's entries occupy [ptrb[r], ptrb[r+1]);
  /// with Dimi 3 and Subi {0,0,2} it returns {0,2,2,3}. The scan only advances over entries equal
  /// to the current row, so it relies on rows ascending.
  /// </summary>
  protected internal virtual long[] FormPtrb() 
  {
   long[] ptrb__1 = new long[Dimi + 1];
   long i__2 = 0;
   {
    int __tmpvar__5;
    int __tmpvar__6;
    __tmpvar__5 = 0;
    __tmpvar__6 = Dimi;
    for (int r = __tmpvar__5;r < __tmpvar__6 ; ++ r ) 
    {
     ptrb__1[ r ] = i__2;
     while (i__2 < Nnz && Subi[ i__2 ] == r) 
     {
      i__2 = i__2 + 1;
     }
    }
   }
   ptrb__1[Dimi] = i__2;
   return ptrb__1;
  }

  public override string ToString() 
  {
   evnerel.fusion.Utils.StringBuffer b__2 = new evnerel.fusion.Utils.StringBuffer();
   // Prints as SparseMatrix(r,c, [(i,j,v),(i,j,v) ]).
   b__2 . A("SparseMatrix(" ) . A(Dimi) . A(",") . A(Dimj) . A(", ["); 
   if (Subi != null && Subi . Length != 0) 
   {
    b__2 . A("(" ) . A(Subi[ 0 ]) . A(",") . A(Subj[ 0 ]) . A(",") . A(Val[ 0 ]) . A(")");
    for (int i = 1, __lim_i = Subi . Length ; i < __lim_i ; ++ i ) 
    {
     b__2 . A(",(" ) . A(Subi[ i ]) . A(",") . A(Subj[ i ]) . A(",") . A(Val[ i ]) . A(")");
    }
   }
   b__2 . A(" ])"); 
   return b__2 . ToString();
  }

  public override long NumNonzeros() 
  {
   return Nnz;
  }

  public override Matrix Transpose() 
  {
   // Swapping the row and column arrays together with the dimensions gives the transpose.
   return Matrix.Sparse(Dimj, Dimi, Subj, Subi, Val); 
  }

  public override bool IsSparse() 
  {
   return true;
  }

  public override double[] GetDataAsArray() 
  {
   // Scatters the triplets into a zero-filled row-major array at Subi*Dimj + Subj.
   double[] data__1 = new double[Dimi * Dimj];
   {
    int __tmpvar__7;
    int __tmpvar__8;
    __tmpvar__7 = 0;
    __tmpvar__8 = Subi . Length;
    for (int i = __tmpvar__7;i < __tmpvar__8 ; ++ i ) 
    {
     data__1[Subi[ evnerel.fusion.Utils.Tools.PosMod(i,Subi.Length) ] * Dimj + Subj[ evnerel.fusion.Utils.Tools.PosMod(i,Subj.Length) ]] = Val[ i ];
    }
   }
   return data__1;
  }

  public override void GetDataAsTriplets(int[] subi_ , int[] subj_ , double[] cof_ ) 
  {
   if (subi_ . Length < Nnz || subj_ . Length < Nnz || cof_ . Length < Nnz) 
   {
    throw new LengthError("Output arrays are not long enough.");
   }
   // Copies Nnz entries; an empty matrix leaves the output arrays unchanged.
   if (Subi != null && Subi . Length != 0) 
   {
    evnerel.fusion.Utils.Tools.Arraycopy(Subi, 0L, subi_, 0L, Nnz);
    evnerel.fusion.Utils.Tools.Arraycopy(Subj, 0L, subj_, 0L, Nnz);
    evnerel.fusion.Utils.Tools.Arraycopy(Val, 0L, cof_, 0L, Nnz);
   }
  }

  public override double Get(int i , int j ) 
  {
   if (i < 0 || i >= Dimi || j < 0 || j >= Dimj) 
   {
    throw new IndexError("Index out if bounds");
   }
   // Binary search over entries ordered by (row, column): lo moves up past smaller keys, hi moves
   // down past larger ones, and an exact hit returns at once. With Subi {0,1,1} and Subj {2,0,3},
   // looking up (1,3) tries index 1, sees (1,0), sets lo to 1, then finds index 2.
   int hi__1 = Subi . Length;
   int lo__1 = 0;
   while (hi__1 - lo__1 > 1) 
   {
    int mi__1 = (lo__1 + hi__1) / 2;
    if (Subi[ mi__1 ] < i || Subi[ mi__1 ] == i && Subj[ mi__1 ] < j) 
    {
     lo__1 = mi__1;
    }
    else if (Subi[ mi__1 ] > i || Subi[ mi__1 ] == i && Subj[ mi__1 ] > j) 
    {
     hi__1 = mi__1;
    }
    else
    {
     return Val[ mi__1 ];
    }
   }
   // Once the window narrows to one entry, lo is the only candidate left; an empty matrix skips
   // the loop and returns 0.0, the value of any entry that is not stored.
   if (lo__1 < Subi . Length && Subi[ lo__1 ] == i && Subj[ lo__1 ] == j) 
   {
    return Val[ lo__1 ];
   }
   return 0.0;
  }
 }

}
