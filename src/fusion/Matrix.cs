/*
 * Holds the row count Dimi and column count Dimj shared by the dense and sparse matrix classes,
 * and provides static factories. The factories for diagonals, anti-diagonals, identity,
 * block-diagonal and block-grid matrices compute row, column and value triplets and hand them to
 * SparseMatrix. The Dense factories pass their arguments on to DenseMatrix. Three Sparse overloads
 * delegate to the one taking a row count, a column count and three arrays, which checks that the
 * arrays agree in length.
 */
using System;
using evnerel.fusion.Utils;

namespace evnerel.fusion {
/// <summary>
/// Implements a matrix with dense or sparse representation.
/// </summary>
public abstract class Matrix
{
    /// <summary>
    /// Get matrix value.
    /// </summary>
    /// <param name="i">Row index.</param>
    /// <param name="j">Column index.</param> 
    /// <returns>Matrix value.</returns>
    public abstract double Get(int i, int j);
    /// <summary>
    /// Check if matrix uses a sparse storage.
    /// </summary>
    /// <returns>True if matrix uses sparse storage.</returns>
    public abstract bool IsSparse();
    /// <summary>
    /// Get matrix data as a flat row oriented array.
    /// </summary>
    /// <returns>Matrix data as a flat array.</returns>
    public abstract double[] GetDataAsArray();
    /// <summary>
    /// Get matrix data as a set of sparse triplets (<c>i</c>,<c>j</c>,<c>value</c>).
    /// </summary>
    /// <param name="subi">Output indexes.</param>
    /// <param name="subj">Output indexes.</param>
    /// <param name="val">Output values.</param>
    public abstract void GetDataAsTriplets(int[] subi, int[] subj, double[] val);
    /// <summary>
    /// Returns a new transposed matrix.
    /// </summary>
    /// <returns>Transposed matrix instance.</returns>
    public abstract Matrix Transpose();
    /// <summary>
    /// Get number of non-zeros in a matrix. For dense matrices it is equivalent to <c>numRows() * numColumns()</c>.
    /// </summary>
    /// <returns>Number of non-zero entries.</returns>
    public abstract long NumNonzeros();
    /// <summary>
    /// protected constructor.
    /// </summary>
    /// <param name="di">Number of rows of the matrix.</param>
    /// <param name="dj">Number of columns of the matrix.</param>
    protected internal Matrix(int di, int dj)
    {
        // Zero rows or columns are allowed; only negative sizes are rejected.
        if (di < 0 || dj < 0)
            throw new DimensionError("Invalid dimensions");
        Dimi = di;
        Dimj = dj;
    }
    public override string ToString() 
    {
        return "";
    }
    /// <summary>
    /// Only the two stored counts are exchanged here.
    /// </summary>
    protected internal virtual void SwitchDims() 
    {
        var tmp = Dimi;
        Dimi = Dimj;
        Dimj = tmp;
    }
    /// <summary>
    /// Factory method for matrix consisting of a repeated block on the diagonal.
    /// </summary>
    /// <param name="num">How often to duplicate the block on the diagonal</param>
    /// <param name="mv">The matrix</param>
    /// <returns>Block-diagonal matrix.</returns>
    public static Matrix Diag(int num, Matrix mv)
    {
        // A num of 0 or less yields no blocks, and Diag of an empty array returns a 0x0 sparse
        // matrix. The same mv instance fills every slot.
        var tmp = new Matrix[num > 0 ? num : 0];
        int index=0;
        for (int i=0;i<num;i++)
        {
           tmp[index]=mv;
           index++;
        }
        return Matrix.Diag(tmp); 
     }
    /// <summary>
    /// Factory method for matrix consisting of diagonal blocks.
    /// </summary>
    /// <param name="md">The matrices to put on the diagonal.</param>
    /// <returns>Block-diagonal matrix.</returns>
    public static Matrix Diag(Matrix[] md)
    {
        // The result's size is the sum of the block sizes. Example: a 2x3 block followed by a 4x1
        // block gives a 6x4 matrix, and the second block's entry (1,0) lands at (3,3).
        long nnz = 0; int dimj=0,dimi=0;
        for (int i = 0, n = md.Length; i < n; ++i)
        {
            dimi += (md[i]).Dimi;
            dimj += (md[i]).Dimj;
            nnz += (md[i]).NumNonzeros();
        }
        int[]  subi = new int[nnz];
        int[]  subj = new int[nnz];
        double[] cof = new double[nnz];

        int voffi = 0;
        int voffj = 0;
        long voffnzi = 0;

        for (int i = 0, n = md.Length; i < n; ++i)
        {
            long length   = md[i].NumNonzeros();
            double[] val_arr    = new double[length];
            int[] subi_arr   = new int[length];
            int[] subj_arr   = new int[length];

            Matrix cmat = md[i];
            // The first output argument receives row indices, so subj_arr holds rows and subi_arr
            // holds columns here. Likewise voffj accumulates row counts and voffi column counts,
            // so each row index is shifted by the row offset and each column index by the column
            // offset.
            cmat.GetDataAsTriplets(subj_arr, subi_arr, val_arr);

            Tools.Arraycopy(val_arr, 0, cof, voffnzi, length);
            for (int j = 0; j < length; ++j)
            {
                subi[voffnzi + j] = subj_arr[j] + voffj;
                subj[voffnzi + j] = subi_arr[j] + voffi;
            }

            voffnzi += length;
            voffj += md[i].Dimi;
            voffi += md[i].Dimj;
        }
        return new SparseMatrix(dimi, dimj, subi, subj, cof);
    }
    public static Matrix Antidiag(int n, double val, int k)
    {
        // k is the anti-diagonal offset and must lie strictly between -n and n. The vector gets
        // n-|k| entries so that Antidiag(double[], int) rebuilds an n x n matrix. Example: n 4 and
        // k 1 give 3 values in a 4x4 matrix.
        if (k < n && k >= 0)
        {
            return Matrix.Antidiag(Tools.Makevector(val, n - k), k);
        }
        else if (k > -n && k < 0)
        {
            return Matrix.Antidiag(Tools.Makevector(val, n + k), k);
        }
        else
        {
            throw new DimensionError("Diagonal index out of bounds");
        }
    }
    public static Matrix Antidiag(int n, double val)
    {
        return Matrix.Antidiag(Tools.Makevector(val, n), 0);
    }

    /// <summary>
    /// Same range rule and sizing as the anti-diagonal version: a k above 0 puts the values above
    /// the main diagonal, a k below 0 puts them under it.
    /// </summary>
    public static Matrix Diag(int n, double val, int k)
    {
        if (k < n && k >= 0)
        {
            return Matrix.Diag(Tools.Makevector(val, n - k), k);
        }
        else if (k > -n && k < 0)
        {
            return Matrix.Diag(Tools.Makevector(val, n + k), k);
        }
        else
        {
            throw new DimensionError("Diagonal index out of bounds");
        }
    }
    public static Matrix Diag(int n, double val)
    {
        return Matrix.Diag(Tools.Makevector(val, n), 0);
    }
    public static Matrix Antidiag(double[] d, int k)
    {
        // The matrix is square, with side d.Length plus |k|. For k of 0 or more, rows start at k
        // and columns count down from n+k-1; example: 3 values with k 1 give a 4x4 matrix with
        // entries at (1,3), (2,2) and (3,1). For a negative k, rows start at 0 and columns count
        // down from n-1, so k -1 gives (0,2), (1,1) and (2,0).
        int dg = (k > 0 ? k : -k);
        int dims = d.Length + dg;
        int n = d.Length;
        if (k >= 0)
        {
           int[] cols = new int[n];
           for (int i = 0; i < n; ++i)
               cols[i] = n + k - 1 - i;
           return new SparseMatrix(dims, dims, Tools.Range(k, n + k),
                                   cols,
                                   d);
        }
        else
        {
            int[] cols = new int[n];
            for (int i = 0; i < n; ++i)
                cols[i] = n - 1 - i;
            return new SparseMatrix(dims, dims, Tools.Range(0, n),
                                  cols,
                                  d);
        }
    }
    public static Matrix Antidiag(double[] d)
    {
        return Matrix.Antidiag(d, 0);
    }
    public static Matrix Diag(double[] d, int k)
    {
        // Entry i goes to (i, i+|k|) for k of 0 or more, and to (i+|k|, i) for a negative k.
        // Example: two values with k 1 form a 3x3 matrix with entries at (0,1) and (1,2).
        int dg = (k > 0 ? k : -k);
        int dims = d.Length + dg;
        int n = d.Length;
        if (k >= 0)
        {
            return new SparseMatrix(dims, dims, Tools.Range(0, n),
                                  Tools.Range(dg, n + dg),
                                  d);
        }
        else
        {
            return new SparseMatrix(dims, dims, Tools.Range(dg, n + dg),
                                  Tools.Range(0, n),
                                  d);
        }
    }
    public static Matrix Diag(double[] d)
    {
        return Matrix.Diag(d, 0);
    }

    public static Matrix Ones(int n, int m)
    {
        return Matrix.Dense(n, m, 1);
    }
    public static Matrix Eye(int n)
    {
        // The identity is built as a sparse diagonal, and an n of 0 or less gives a 0x0 matrix.
        var diags = new double[n > 0 ? n : 0];
        for (int i = 0; i < n; ++i)
        {
            diags[i] = 1.0;
        }
        return Matrix.Diag(diags);
    }

    public static Matrix Dense(Matrix other)
    {
        return new DenseMatrix(other);
    }

    public static Matrix Dense(int dimi, int dimj, double value)
    {
        return new DenseMatrix(dimi, dimj, value);
    }

    public static Matrix Dense(int dimi, int dimj, double[] data)
    {
        return new DenseMatrix(dimi, dimj, data);
    }

    public static Matrix Dense(double[,] data)
    {
        return new DenseMatrix(data);
    }


    /// <summary>
    /// Factory method for sparse matrix.  
    /// </summary>
    /// <param name="mx">Sparse matrix.</param>
    /// <returns></returns>
    public static Matrix Sparse(Matrix mx)
    {
        // The arrays are sized by mx's reported non-zero count and filled by mx itself, keeping
        // mx's dimensions.
        int[] subi = new int[mx.NumNonzeros()];
        int[] subj = new int[mx.NumNonzeros()];
        double[] val = new double[mx.NumNonzeros()];
        mx.GetDataAsTriplets(subi, subj, val); //get the non-zeros from mx
        return new SparseMatrix(mx.NumRows(), mx.NumColumns(), subi, subj, val); // initialise a sparse matrix with these nonzeros
    }

    public static Matrix Sparse(Matrix[][] blocks)
    {
        // Each block row's height and each block column's width come from its first non-null
        // block. Any later non-null block that disagrees raises SparseFormatError. The number of
        // block columns is read from the first row, and every row is indexed up to that count.
        int di = blocks.Length; int dj = blocks[0].Length;
        int[] dimi = new int[di];
        int[] dimj = new int[dj];
        long nnz = 0;
        int cnt = 0;

        for (int i = 0; i < di; ++i)
        {
            for (int j = 0; j < dj; ++j)
            {
                Matrix bj = blocks[i][j];
                if (bj != null)
                {
                    if (dimj[j] == 0)
                        dimj[j] = bj.Dimj;
                    else if (dimj[j] != bj.Dimj)
                        throw new SparseFormatError("Sparse matrix construction blocks are not aligned");
                    if (dimi[i] == 0)
                        dimi[i] = bj.Dimi;
                    else if (dimi[i] != bj.Dimi)
                        throw new SparseFormatError("Sparse matrix construction blocks are not aligned");
                    nnz += bj.NumNonzeros();
                }
                ++cnt;
            }
        }
        double[] val = new double[nnz];
        int[] subi = new int[nnz], subj = new int[nnz];
        int nnzctr = 0;
        int rowctr = 0;
        // Output is produced row by row across the whole grid, with ptrs[j] remembering where each
        // block in this block row left off. Dense data is therefore read as consecutive row-major
        // entries, and sparse triplets must come in row order. Example: [[A 2x2 dense, null],
        // [null, B 1x3 sparse]] gives a 3x5 matrix, and B's entry (0,1) becomes (2,3).
        for (int i = 0; i < di; ++i)
        {
            var ptrs = new int[dj];
            for (int r = 0; r < dimi[i]; ++r)
            {
                int colctr = 0;
                for (int j = 0; j < dj; ++j)
                {
                    Matrix Mij = blocks[i][j];
                    if (Mij != null)
                    {
                        // A dense block emits every entry of its row, zeros included.
                        if (Mij is DenseMatrix)
                        {
                            var Md = (DenseMatrix)Mij;
                            int ptrd = ptrs[j];
                            for (int c = 0; c < Md.Dimj; ++c)
                            {
                                val[nnzctr] = Md.Data[ptrd];
                                subi[nnzctr] = rowctr + r;
                                subj[nnzctr] = colctr + c;
                                ++ptrd; ++nnzctr;
                            }
                            ptrs[j] = ptrd;
                        }
                        else if (Mij is SparseMatrix)
                        {
                            var Sp = (SparseMatrix)Mij;
                            int pp = ptrs[j];
                            // Emits this block's entries for local row r only, stopping at the
                            // first entry of another row.
                            while (pp < Sp.Nnz && Sp.Subi[pp] == r)
                            {
                                val[nnzctr] = Sp.Val[pp];
                                subj[nnzctr] = Sp.Subj[pp] + colctr;
                                subi[nnzctr] = rowctr + r;
                                ++nnzctr;
                                ++pp;
                            }
                            ptrs[j] = pp;
                        }
                        else
                            throw new MatrixError("Unknown matrix type.");
                    }
                    // A null block still takes up its column's width, so the blocks after it keep
                    // their column offsets.
                    colctr += dimj[j];
                }
            }
            rowctr += dimi[i];
        }
        int rows = 0, cols = 0;
        for (int i = 0; i < di; ++i) rows += dimi[i];
        for (int j = 0; j < dj; ++j) cols += dimj[j];

        return new SparseMatrix(rows, cols, subi, subj, val);
    }

    public static Matrix Sparse(double[,] data)
    {
        // Every cell becomes a triplet, zeros included, so the result holds nrow*ncol entries.
        int nrow = data.GetLength(0), ncol = data.GetLength(1);
        long nnz = nrow * ncol;
        int count = 0;
        int[] subi = new int[nnz];
        int[] subj = new int[nnz];
        double[] val = new double[nnz];
        for (int i = 0; i < nrow; ++i)
        {
            for (int j = 0; j < ncol; ++j)
            {
                subi[count] = i;
                subj[count] = j;
                val[count] = data[i, j];
                ++count;
            }
        }
        return new SparseMatrix(nrow, ncol, subi, subj, val);
    }

    public static Matrix Sparse(int nrow, int ncol)
    {
        // One empty array serves as both index lists of an all-zero matrix.
        int[] tmp = new int[0];
        return new SparseMatrix(nrow, ncol, tmp, tmp, new double[0], 0L);
    }

    public static Matrix Sparse(int nrow, int ncol, int[] subi, int[] subj, double val)
    {
        int ntrip;
        // The triplet count comes from subi, or from subj when subi is null, and the array
        // overload then rejects any length mismatch. Example: subi of length 3 with subj null
        // gives 3 values against an empty subj, which raises SparseFormatError.
        if (subi != null) ntrip = subi.Length;
        else if (subj != null) ntrip = subj.Length;
        else ntrip = 0;
        return Sparse(nrow, ncol, subi, subj, Tools.Makevector(val, ntrip));
    }

    public static Matrix Sparse(int[] subi, int[] subj, double val)
    {
        int num = 0, n = 0;
        // Dimensions are the largest row and column index plus one, scanned over the shorter
        // array. Example: subi {0,2} and subj {1,4} give a 3x5 matrix, and empty arrays give 1x1.
        // The array overload below does the same, also bounded by val.
        int sz = subi.Length; if (sz > subj.Length) sz = subj.Length;
        for (int i = 0, ie = sz; i < ie; ++i)
        {
            if (n < subi[i])
                n = subi[i];
            if (num < subj[i])
                num = subj[i];
        }
        return Sparse(n + 1, num + 1, subi, subj, val);
    }

    public static Matrix Sparse(int[] subi, int[] subj, double[] val)
    {
        int num = 0, n = 0;
        int sz = subi.Length; if (sz > subj.Length) sz = subj.Length; if (sz > val.Length) sz = val.Length;
        for (int i = 0, ie = sz; i < ie; ++i)
        {
            if (n < subi[i])
                n = subi[i];
            if (num < subj[i])
                num = subj[i];
        }
        return Sparse(n + 1, num + 1, subi, subj, val);
    }
    public static Matrix Sparse(int nrow, int ncol, int[] subi, int[] subj, double[] val)
    {
        // Null arrays count as empty, so three nulls give a matrix with no entries.
        double[] vv = val != null ? val : new double[0];
        int[] ss = subj != null ? subj : new int[0], si = subi != null ? subi : new int[0];

        long nnz = si.Length;
        if (ss.Length != nnz || vv.Length != nnz)
            throw new SparseFormatError("Arrays defining sparse data have different lengths");
        return new SparseMatrix(nrow, ncol, si, ss, vv, nnz);
    }


    protected internal int Dimj;
    protected internal int Dimi;

    public virtual int NumColumns()
    {
        return Dimj;
    }
    public virtual int NumRows()
    {
        return Dimi;
    }
}
} // End of namespace
