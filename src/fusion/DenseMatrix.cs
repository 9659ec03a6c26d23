/*
 * Stores a matrix as one row-major array of Dimi*Dimj doubles, where entry (i, j) lives at index
 * i*Dimj + j. The constructors fill that array from a flat array, from another dense or sparse
 * matrix, from a two-dimensional array, or from one repeated value. The overrides read it back as
 * text, as a transposed matrix, as a flat array, as triplets or as single entries. Every cell
 * counts as stored, so Nnz and NumNonzeros report Dimi*Dimj even when values are zero.
 */
namespace evnerel.fusion
{

 public class DenseMatrix:Matrix
 {
  protected internal long Nnz ;
  protected internal double[] Data ;
  /// <summary>
  /// Reads the first dimi_*dimj_ values of cof in row-major order; any later entries of cof are
  /// ignored.
  /// </summary>
  protected internal DenseMatrix(int dimi_ , int dimj_ , double[] cof ) : base(dimi_, dimj_) 
  {
   Nnz = dimi_ * dimj_;
   Data = new double[dimi_ * dimj_];
   evnerel.fusion.Utils.Tools.Arraycopy(cof, 0, Data, 0, dimi_ * dimj_);
  }

  protected internal DenseMatrix(Matrix m_ ) : base(m_.Dimi, m_.Dimj) 
  {
   Matrix src__1=m_;
   if (src__1 is evnerel.fusion.DenseMatrix) 
   {
    DenseMatrix dense__1=(DenseMatrix)src__1;
    Data = evnerel.fusion.Utils.Tools.Arraycopy(dense__1.Data);
   }
   else if (src__1 is evnerel.fusion.SparseMatrix) 
   {
    SparseMatrix sparse__1=(SparseMatrix)src__1;
    // A sparse source is scattered into a zero-filled array at Subi*Dimj + Subj, so in a 2x3
    // matrix the triplet (1, 2, v) lands at index 5, and cells with no triplet stay 0.
    Data = evnerel.fusion.Utils.Tools.Zeros(sparse__1.Dimi * sparse__1.Dimj);
    for (long t__7 = 0, __lim_t__7 = sparse__1.Nnz ; t__7 < __lim_t__7 ; ++ t__7 ) 
    {
     Data [ sparse__1.Subi[t__7] * Dimj + sparse__1.Subj[t__7] ] = sparse__1.Val[t__7];
    }
   }
   else
   { 
    // Only dense and sparse sources are handled; any other Matrix subclass is rejected before Nnz
    // is set.
    throw new MatrixError("Unknown matrix type.");
   }
   Nnz = Dimi * Dimj;
  }

  protected internal DenseMatrix(double[,] d ) : base(d . GetLength(0), d . GetLength(1)) 
  {
   int len__1 = 0 ;
   // Grows a buffer from 1024 slots by doubling while copying d row by row, then trims it to the
   // exact count, so Data ends with length Dimi*Dimj; a 40x40 array needs 1600 slots and triggers
   // one doubling to 2048.
   double[] data__1 = new double[1024];
   int from__1 = 0 ;
   for (int i = from__1; i < Dimi ; ++ i ) 
   {
    for (int j = 0, __lim_j = Dimj ; j < __lim_j ; ++ j ) 
    {
     if (len__1 >= data__1 . Length) 
     {
      double[] grown__1 = new double[data__1.Length * 2];
      System.Array.Copy((System.Array)data__1, 0, (System.Array)(grown__1) , 0, data__1.Length);
      data__1 = grown__1;
     }
     data__1[len__1] = d[ i,j ];
     len__1++; 
    }
   }
   if (data__1.Length > len__1) 
   {
    double[] trimmed__1 = new double[len__1];
    System.Array.Copy((System.Array)data__1, 0, (System.Array)(trimmed__1) , 0, len__1);
    data__1 = trimmed__1;
   }
   Data = data__1;
   Nnz = Dimi * Dimj;
  }

  protected internal DenseMatrix(int dimi_ , int dimj_ , double value_ ) : base(dimi_, dimj_) 
  {
   int len__2 = 0 ;
   // Same grow-and-trim fill as the two-dimensional array constructor, writing value_ into every
   // cell.
   double[] data__2 = new double[1024];
   int from__2 = 0 ;
   for (int i = from__2; i < dimi_ ; ++ i ) 
   {
    for (int j = 0, __lim_j = dimj_ ; j < __lim_j ; ++ j ) 
    {
     if (len__2 >= data__2 . Length) 
     {
      double[] grown__2 = new double[data__2.Length * 2];
      System.Array.Copy((System.Array)data__2, 0, (System.Array)(grown__2) , 0, data__2.Length);
      data__2 = grown__2;
     }
     data__2[len__2] = value_;
     len__2++; 
    }
   }
   if (data__2.Length > len__2) 
   {
    double[] trimmed__2 = new double[len__2];
    System.Array.Copy((System.Array)data__2, 0, (System.Array)(trimmed__2) , 0, len__2);
    data__2 = trimmed__2;
   }
   Data = data__2;
   Nnz = dimi_ * dimj_;
  }

  public override string ToString() 
  {
   evnerel.fusion.Utils.StringBuffer res__1 = new evnerel.fusion.Utils.StringBuffer();
   // Each row is printed as a bracketed, comma-separated list and rows are joined by commas,
   // giving the shape DenseMatrix(r,c: [ a,b ],[ c,d ]).
   res__1 . A("DenseMatrix(" ) . A(Dimi) . A(",") . A(Dimj) . A(": ");
   int ti__1 = 0;
   for (int i = 0;i < Dimi ; ++ i ) 
   {
    if (i > 0) 
    {
     res__1 . A(",");
    }
    res__1 . A("[ " ) . A(Data[ ti__1 ]);
    ti__1 = ti__1 + 1;
    for (int j = 1;j < Dimj ; ++ j ) 
    {
     res__1 . A(",") . A(Data[ ti__1 ]);
     ti__1 = ti__1 + 1;
    }
    res__1 . A(" ]");
   }
   res__1 . A(")");
   return res__1 . ToString();
  }

  public override Matrix Transpose() 
  {
   double[] tdata__1 = new double[Dimi * Dimj];
   int ti__2 = 0;
   int dimj34__1 = Dimi;
   // Reads Data in order while tj steps through the target by Dimi, so source (i, j) lands at
   // j*Dimi + i; in a 2x3 matrix, entry (0, 1) at index 1 moves to index 2 of the 3x2 result.
   for (int i = 0, __lim_i = Dimi ; i < __lim_i ; ++ i ) 
   {
    int tj__1 = i;
    for (int j = 0, __lim_j = Dimj ; j < __lim_j ; ++ j ) 
    {
     tdata__1[tj__1] = Data[ ti__2 ];
     tj__1 += dimj34__1;
     ti__2 = ti__2 + 1;
    }
   }
   return new DenseMatrix(Dimj, Dimi, tdata__1);
  }

  public override bool IsSparse() 
  {
   return false;
  }

  public override double[] GetDataAsArray() 
  {
   return evnerel.fusion.Utils.Tools.Arraycopy(Data);
  }

  public override void GetDataAsTriplets(int[] subi , int[] subj , double[] cof ) 
  {
   // The output arrays need at least Dimi*Dimj slots because every cell, zero or not, is emitted.
   if (subi . Length < Nnz || subj . Length < Nnz || cof . Length < Nnz) 
   {
    throw new LengthError("Output arrays are not long enough.");
   }
   evnerel.fusion.Utils.Tools.Arraycopy(Data, 0, cof, 0, Data.Length);
   int ti__3 = 0;
   // Subscripts are written in the same row-major order as the values copied into cof, so triplet
   // k describes Data[k].
   for (int i = 0, __lim_i = Dimi ; i < __lim_i ; ++ i ) 
   {
    for (int j = 0, __lim_j = Dimj ; j < __lim_j ; ++ j ) 
    {
     subi[ti__3] = i;
     subj[ti__3] = j;
     ti__3 = ti__3 + 1;
    }
   }
  }

  public override double Get(int i , int j ) 
  {
   return Data[ i * Dimj + j ];
  }

  public override long NumNonzeros() 
  {
   // Counts every cell, zeros included, in line with Nnz.
   return Dimi * Dimj;
  }
 }
}
