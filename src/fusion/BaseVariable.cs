/*
 * Represents a multi-dimensional variable as a shape plus two aligned arrays: an optional
 * ascending list of row-major linear positions that are present, and one native model index per
 * present position, or per element when that list is null. Structural operations (reshape,
 * transpose, slicing, picking, diagonals, and packing or unpacking a lower triangle) compute new
 * positions and native indices and wrap them in a SliceVariable bound to the same Model. Value
 * access (levels, duals, setting values, integrality) passes the native indices to the Model.
 * Sparse results are scattered into dense arrays of the full shape size. Eval writes the variable
 * onto a work stack as an expression with one unit-coefficient term per present element.
 */
namespace evnerel.fusion
{
    using System;
    using evnerel.fusion.Utils;

    /// <summary>
    /// Abstract base that implements both Variable and Expression. The explicit Expression.*
    /// members forward to the Variable-returning overloads, so the same logic serves both
    /// interfaces.
    /// </summary>
    public abstract class BaseVariable : Variable, Expression
    {
        /// <summary>
        /// Row-major linear positions of the present elements, or null when every element is
        /// present. Pick, General_diag and the one-dimensional Slice binary-search it, so it must
        /// be ascending. FromTril and Tril sort their output to keep that rule.
        /// </summary>
        private long[] sparsity;
        /// <summary>
        /// Native index of each present element, aligned entry by entry with sparsity. When
        /// sparsity is null, it holds one entry per element of the shape in row-major order, so its
        /// length equals GetSize().
        /// </summary>
        private long[] basevar_nativeidxs;
        private Model model;
        private int[] shape;

        /// <summary>
        /// Builds a variable over the same shape, sparsity and native index arrays as v, but bound
        /// to the model m. The arrays are assigned, not duplicated.
        /// </summary>
        protected internal BaseVariable(BaseVariable v, Model m)
        {
            this.model = m;
            shape = v.shape;
            sparsity = v.sparsity;
            basevar_nativeidxs = v.basevar_nativeidxs;
        }

        public BaseVariable(Model m, int[] shape, long[] sparsity, long[] basevar_nativeidxs)
        {
            this.model = m;
            this.shape = shape;
            this.sparsity = sparsity;
            this.basevar_nativeidxs = basevar_nativeidxs;
        }

        /// <summary>
        /// Prints the shape only. For example, shape {3,4} gives "Variable((3,4))" and a
        /// zero-dimensional shape gives "Variable(())".
        /// </summary>
        public override string ToString()
        {
            StringBuffer sb = new StringBuffer();
            sb.A("Variable((");
            if (shape.Length != 0)
            {
                sb.A(shape[0]);
                for (int i = 1; i < shape.Length; i++)
                {
                    sb.A(",").A(shape[i]);
                }
            }
            sb.A("))");
            return sb.ToString();
        }

        /// <summary>
        /// Pushes this variable onto rs as an expression with nnz elements, each holding exactly
        /// one term: its native index with coefficient 1.0. Positions are copied into the sparsity
        /// area only when sparsity is non-null.
        /// </summary>
        public virtual void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
        {
            int nnz = basevar_nativeidxs.Length;
            int nelem = nnz;
            int nd = shape.Length;
            bool hassp = sparsity != null;
            // Allocates room for the shape, the term pointers, the native indices, the
            // coefficients and, when hassp is true, the positions. The base offsets read right
            // after it locate each region in the shared arrays.
            rs.Alloc_expr(nd, nelem, nnz, hassp);
            int ptrBase = rs.Ptr_base;
            int nidxsBase = rs.Nidxs_base;
            int spBase = rs.Sp_base;
            int cofBase = rs.Cof_base;
            int shapeBase = rs.Shape_base;
            int[] i32 = rs.I32;
            long[] i64 = rs.I64;
            double[] f64 = rs.F64;

            for (int i = 0; i < nd; i++)
            {
                i32[shapeBase + i] = shape[i];
            }
            // Pointer i is i, so element i owns the term range [i, i+1). That makes one term per
            // element, which is why nelem equals nnz.
            for (int i = 0; i < nnz + 1; i++)
            {
                i32[ptrBase + i] = i;
            }
            for (int i = 0; i < nnz; i++)
            {
                i64[nidxsBase + i] = basevar_nativeidxs[i];
            }
            if (hassp)
            {
                for (int i = 0; i < nnz; i++)
                {
                    i64[spBase + i] = sparsity[i];
                }
            }
            for (int i = 0; i < nnz; i++)
            {
                f64[cofBase + i] = 1.0;
            }
        }

        /// <summary>
        /// Always false here, so caching an evaluation of this variable does not ask for
        /// compression.
        /// </summary>
        public virtual bool Compress_when_caching()
        {
            return false;
        }

        /// <summary>
        /// Goes through Recursive_eval with cache_eval false rather than straight to the
        /// four-argument Eval. An override of Recursive_eval in a subclass therefore also changes
        /// this path.
        /// </summary>
        public virtual void Eval(WorkStack rs, WorkStack ws, WorkStack xs)
        {
            Recursive_eval(rs, ws, xs, false);
        }

        public virtual void Recursive_eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
        {
            Eval(rs, ws, xs, cache_eval);
        }

        /// <summary>
        /// Always throws in this class. The message states that only original variables may be
        /// removed.
        /// </summary>
        public virtual void Remove()
        {
            throw new DeletionError("Only original variables can be removed");
        }

        /// <summary>
        /// Unpacks dimension dim0, which holds a row-major packed lower triangle of length
        /// d(d+1)/2, into two dimensions of size d each. Both (i,j) and (j,i) map to the same
        /// stored element, so the result is symmetric. For d = 3, the packed length is 6, and (2,1)
        /// and (1,2) both read packed index 2*3/2+1 = 4.
        /// </summary>
        public virtual Variable FromTril(int dim0, int d)
        {
            if (dim0 < 0 || dim0 >= shape.Length)
            {
                throw new DimensionError("Invalid dimension");
            }
            // The length check uses the exact triangular number. A dimension of length 5 fails for
            // every d, since 3 and 6 are the neighbouring values.
            if (shape[dim0] != d * (d + 1) / 2)
            {
                throw new DimensionError("Invalid shape for operation");
            }

            // Splits the shape into d0 (product of the dimensions before dim0), d1 (the packed
            // length) and d2 (product of the dimensions after dim0). A linear position then
            // decomposes as (i0*d1 + packed)*d2 + i2.
            int d0 = 1;
            for (int i = 0; i < dim0; i++)
            {
                d0 *= shape[i];
            }
            int d1 = shape[dim0];
            int d2 = 1;
            for (int i = dim0 + 1; i < shape.Length; i++)
            {
                d2 *= shape[i];
            }

            // The result has one more dimension than the input: the packed dimension is replaced
            // by d, d, and the trailing dimensions shift right by one.
            int[] rshape = new int[shape.Length + 1];
            for (int i = 0; i < dim0; i++)
            {
                rshape[i] = shape[i];
            }
            rshape[dim0] = d;
            rshape[dim0 + 1] = d;
            for (int i = dim0 + 1; i < shape.Length; i++)
            {
                rshape[i + 1] = shape[i];
            }

            // Dense input gives dense output. The loops walk the result in row-major order (i0, i,
            // j, i2). For i >= j, they read packed index i(i+1)/2+j; otherwise they read the
            // mirrored index j(j+1)/2+i.
            if (sparsity == null)
            {
                long[] nidxs = new long[d0 * d * d * d2];
                int k = 0;
                for (int i0 = 0; i0 < d0; i0++)
                {
                    for (int i = 0; i < d; i++)
                    {
                        for (int j = 0; j < d; j++)
                        {
                            for (int i2 = 0; i2 < d2; i2++)
                            {
                                if (i >= j)
                                {
                                    nidxs[k] = basevar_nativeidxs[i0 * d1 * d2 + (i * (i + 1) / 2 + j) * d2 + i2];
                                }
                                else
                                {
                                    nidxs[k] = basevar_nativeidxs[i0 * d1 * d2 + (j * (j + 1) / 2 + i) * d2 + i2];
                                }
                                k++;
                            }
                        }
                    }
                }
                return new SliceVariable(GetModel(), rshape, (long[])null, nidxs);
            }

            // First pass counts the output entries. A diagonal element yields one entry and an
            // off-diagonal element yields two, its own and its mirror.
            int rnnz = 0;
            for (int p = 0; p < sparsity.Length; p++)
            {
                long trilidx = sparsity[p] / d2 % d1;
                // Inverts the triangular numbering: row is the largest r with r(r+1)/2 <= trilidx.
                // For trilidx = 4, sqrt(33) ≈ 5.74, so (−1+5.74)/2 ≈ 2.37 truncates to row 2, and
                // col = 4 − 3 = 1.
                int row = (int)((-1.0 + Math.Sqrt(1.0 + 8.0 * trilidx)) / 2.0);
                long col = trilidx - (long)row * (row + 1) / 2;
                if (row == col)
                {
                    rnnz++;
                }
                else
                {
                    rnnz += 2;
                }
            }

            long[] rnidxs = new long[rnnz];
            long[] rsp = new long[rnnz];
            // perm starts as the identity. ArgQsort reorders it by the rsp keys, so perm[i] names
            // the source slot of the i-th smallest position.
            long[] perm = new long[rnnz];
            for (int i = 0; i < rnnz; i++)
            {
                perm[i] = i;
            }

            int pos = 0;
            for (int p = 0; p < sparsity.Length; p++)
            {
                // Recovers i0, the packed index and i2 from each stored position, then maps (row,
                // col) to the unpacked position (i0*d*d + row*d + col)*d2 + i2.
                long i0 = sparsity[p] / (d1 * d2);
                long trilidx = sparsity[p] / d2 % d1;
                long i2 = sparsity[p] % d2;
                int row = (int)((-1.0 + Math.Sqrt(1.0 + 8.0 * trilidx)) / 2.0);
                long col = trilidx - (long)row * (row + 1) / 2;
                if (row == col)
                {
                    rnidxs[pos] = basevar_nativeidxs[p];
                    rsp[pos] = i0 * d * d * d2 + (row * d + col) * d2 + i2;
                    pos++;
                }
                else
                {
                    rnidxs[pos] = basevar_nativeidxs[p];
                    rnidxs[pos + 1] = basevar_nativeidxs[p];
                    rsp[pos] = i0 * d * d * d2 + (row * d + col) * d2 + i2;
                    // The mirror entry shares the same native index, so both halves of the
                    // symmetric pair refer to one model element.
                    rsp[pos + 1] = i0 * d * d * d2 + (col * d + row) * d2 + i2;
                    pos += 2;
                }
            }

            // The mirrored entries break row-major order, so the results are reordered by linear
            // position before building the slice.
            CommonTools.ArgQsort(perm, rsp, (long[])null, 0L, (long)rnnz);

            // Applies the sorted permutation, so positions come out ascending and native indices
            // stay aligned with them.
            long[] ressp = new long[rnnz];
            long[] resnidxs = new long[rnnz];
            for (int i = 0; i < rnnz; i++)
            {
                ressp[i] = rsp[(int)perm[i]];
                resnidxs[i] = rnidxs[(int)perm[i]];
            }
            return new SliceVariable(GetModel(), rshape, ressp, resnidxs);
        }

        /// <summary>
        /// Unpacks the first dimension.
        /// </summary>
        public virtual Variable FromTril(int d)
        {
            return FromTril(0, d);
        }

        /// <summary>
        /// Packs the lower triangle (including the diagonal) of the square pair of dimensions dim1
        /// &lt; dim2 into one dimension at dim1, of length n(n+1)/2. dim2 is removed. For a 3×3
        /// input, the result has length 6, ordered (0,0),(1,0),(1,1),(2,0),(2,1),(2,2).
        /// </summary>
        public virtual Variable Tril(int dim1, int dim2)
        {
            if (dim1 < 0 || dim1 >= dim2 || dim2 >= shape.Length)
            {
                throw new DimensionError("Invalid dimension specification");
            }
            if (shape[dim1] != shape[dim2])
            {
                throw new DimensionError("Operation only valid for square variables");
            }

            // Result shape: the dimensions before dim1, then the packed length, then those between
            // dim1 and dim2, then those after dim2, each shifted left by one.
            int[] rshape = new int[shape.Length - 1];
            for (int i = 0; i < dim1; i++)
            {
                rshape[i] = shape[i];
            }
            rshape[dim1] = shape[dim1] * (shape[dim1] + 1) / 2;
            for (int i = dim1 + 1; i < dim2; i++)
            {
                rshape[i] = shape[i];
            }
            for (int i = dim2 + 1; i < shape.Length; i++)
            {
                rshape[i - 1] = shape[i];
            }

            // Factors the input shape as d0 × d1 × d2 × d3 × d4, where d1 and d3 are the paired
            // dimensions (equal by the check above) and d0, d2, d4 are products of the remaining
            // groups.
            int d0 = 1;
            for (int i = 0; i < dim1; i++)
            {
                d0 *= shape[i];
            }
            int d1 = shape[dim1];
            int d2 = 1;
            for (int i = dim1 + 1; i < dim2; i++)
            {
                d2 *= shape[i];
            }
            int d3 = shape[dim2];
            int d4 = 1;
            for (int i = dim2 + 1; i < shape.Length; i++)
            {
                d4 *= shape[i];
            }

            // Dense case: loops in result row-major order (i0, packed (i1,i3) with i3 <= i1, i2,
            // i4). Each element's native index is read from the full row-major input position.
            if (sparsity == null)
            {
                long[] nidxs = new long[d0 * d2 * d4 * d1 * (d1 + 1) / 2];
                int k = 0;
                for (int i0 = 0; i0 < d0; i0++)
                {
                    for (int i1 = 0; i1 < d1; i1++)
                    {
                        // i3 only runs up to i1, which keeps the lower triangle including the
                        // diagonal.
                        for (int i3 = 0; i3 < i1 + 1; i3++)
                        {
                            for (int i2 = 0; i2 < d2; i2++)
                            {
                                for (int i4 = 0; i4 < d4; i4++)
                                {
                                    nidxs[k] = basevar_nativeidxs[i4 + d4 * (i3 + d3 * (i2 + d2 * (i1 + d1 * i0)))];
                                    k++;
                                }
                            }
                        }
                    }
                }
                return new SliceVariable(GetModel(), rshape, (long[])null, nidxs);
            }

            // Row-major strides of the five-group input shape, used to decode i0 to i4 from each
            // stored position.
            int st4 = 1;
            int st3 = d4;
            int st2 = st3 * d3;
            int st1 = st2 * d2;
            int st0 = st1 * d1;

            // Counts stored elements whose dim1 index is at least their dim2 index, that is,
            // elements on or below the diagonal.
            int rnnz = 0;
            for (int p = 0; p < sparsity.Length; p++)
            {
                if (sparsity[p] / st1 % d1 >= sparsity[p] / st3 % d3)
                {
                    rnnz++;
                }
            }

            // Row-major strides of the result shape d0 × (d1(d1+1)/2) × d2 × d4.
            int rst3 = 1;
            int rst2 = d4;
            int rst1 = rst2 * d2;
            int rst0 = rst1 * d1 * (d1 + 1) / 2;

            long[] perm = new long[rnnz];
            long[] rnidxs = new long[rnnz];
            long[] rsp = new long[rnnz];
            int pos = 0;
            for (int p = 0; p < sparsity.Length; p++)
            {
                if (sparsity[p] / st1 % d1 >= sparsity[p] / st3 % d3)
                {
                    long i0 = sparsity[p] / st0;
                    long i1 = sparsity[p] / st1 % d1;
                    long i2 = sparsity[p] / st2 % d2;
                    long i3 = sparsity[p] / st3 % d3;
                    long i4 = sparsity[p] / st4 % d4;
                    rnidxs[pos] = basevar_nativeidxs[p];
                    // The packed index is i1(i1+1)/2 + i3. The input is ordered with i2 before i3,
                    // while the result places (i1,i3) before i2, so these positions need the sort
                    // that follows.
                    rsp[pos] = rst0 * i0 + rst1 * (i1 * (i1 + 1L) / 2L + i3) + rst2 * i2 + rst3 * i4;
                    pos++;
                }
            }
            for (int i = 0; i < rnnz; i++)
            {
                perm[i] = i;
            }

            // Reordered by linear position, as in FromTril, so the output sparsity is ascending.
            CommonTools.ArgQsort(perm, rsp, (long[])null, 0L, (long)rnnz);

            // Gathers native indices and positions through the sorted permutation so they stay
            // aligned.
            long[] resnidxs = new long[rnnz];
            long[] ressp = new long[rnnz];
            for (int i = 0; i < rnnz; i++)
            {
                resnidxs[i] = rnidxs[(int)perm[i]];
            }
            for (int i = 0; i < rnnz; i++)
            {
                ressp[i] = rsp[(int)perm[i]];
            }
            return new SliceVariable(GetModel(), rshape, ressp, resnidxs);
        }

        /// <summary>
        /// Packs the first two dimensions.
        /// </summary>
        public virtual Variable Tril()
        {
            return Tril(0, 1);
        }

        public virtual Variable Reshape(int dim0, int dim1, int dim2)
        {
            return Reshape(new int[] { dim0, dim1, dim2 });
        }

        public virtual Variable Reshape(int dim0, int dim1)
        {
            return Reshape(new int[] { dim0, dim1 });
        }

        public virtual Variable Reshape(int dim0)
        {
            return Reshape(new int[] { dim0 });
        }

        /// <summary>
        /// Reinterprets the same elements under a new shape whose product must equal GetSize().
        /// Row-major positions do not change, so the sparsity and native index arrays are passed on
        /// as they are. Zero-length dimensions are accepted; negative ones are rejected.
        /// </summary>
        public virtual Variable Reshape(int[] shape)
        {
            long size = 1L;
            for (int i = 0; i < shape.Length; i++)
            {
                if (shape[i] < 0)
                {
                    throw new DimensionError("Invalid shape");
                }
                size *= shape[i];
            }
            if (size != GetSize())
            {
                throw new LengthError("Shape size does not match variable size");
            }
            int[] rshape = new int[shape.Length];
            for (int i = 0; i < shape.Length; i++)
            {
                rshape[i] = shape[i];
            }
            // The shape argument is duplicated into rshape, so later changes by the caller to
            // their array do not reach the new variable.
            return new SliceVariable(GetModel(), rshape, sparsity, basevar_nativeidxs);
        }

        /// <summary>
        /// Sets primal values. A dense variable takes one value per element. A sparse variable
        /// takes a full-size vector of GetSize() values, and only the entries at stored positions
        /// are sent to the model.
        /// </summary>
        public virtual void SetLevel(double[] v)
        {
            if (sparsity == null)
            {
                if (v.Length != basevar_nativeidxs.Length)
                {
                    throw new LengthError("Invalid length of solution values vector");
                }
                this.model.SetVariableValues(true, basevar_nativeidxs, v);
                return;
            }
            if (v.Length != GetSize())
            {
                throw new LengthError("Invalid length of solution values vector");
            }
            // For example, sparsity {1,4} with v of length 6 sends v[1] and v[4] for the two
            // native indices.
            double[] vals = new double[basevar_nativeidxs.Length];
            for (int i = 0; i < basevar_nativeidxs.Length; i++)
            {
                vals[i] = v[(int)sparsity[i]];
            }
            this.model.SetVariableValues(true, basevar_nativeidxs, vals);
        }

        public virtual Model GetModel()
        {
            return this.model;
        }

        public virtual int GetND()
        {
            return shape.Length;
        }

        public virtual int GetDim(int d)
        {
            return shape[d];
        }

        /// <summary>
        /// Returns the result of Tools.Arraycopy on the shape rather than the field itself.
        /// </summary>
        public virtual int[] GetShape()
        {
            return Tools.Arraycopy(shape);
        }

        /// <summary>
        /// Product of all dimensions, computed in long. A zero-dimensional shape gives 1 and any
        /// zero dimension gives 0.
        /// </summary>
        public virtual long GetSize()
        {
            long size = 1L;
            for (int i = 0; i < shape.Length; i++)
            {
                size *= shape[i];
            }
            return size;
        }

        /// <summary>
        /// Fetches dual values for the stored elements. When sparse, it scatters them into a
        /// full-size array in which absent positions stay 0.0.
        /// </summary>
        public virtual double[] Dual()
        {
            double[] vals = new double[basevar_nativeidxs.Length];
            this.model.GetVariableValues(false, basevar_nativeidxs, vals, 0);
            if (sparsity != null)
            {
                double[] dense = new double[GetSize()];
                for (int i = 0; i < basevar_nativeidxs.Length; i++)
                {
                    dense[(int)sparsity[i]] = vals[i];
                }
                vals = dense;
            }
            return vals;
        }

        /// <summary>
        /// Same as Dual, but reads primal levels, with absent positions reported as 0.0.
        /// </summary>
        public virtual double[] Level()
        {
            double[] vals = new double[basevar_nativeidxs.Length];
            this.model.GetVariableValues(true, basevar_nativeidxs, vals, 0);
            if (sparsity != null)
            {
                double[] dense = new double[GetSize()];
                for (int i = 0; i < basevar_nativeidxs.Length; i++)
                {
                    dense[(int)sparsity[i]] = vals[i];
                }
                vals = dense;
            }
            return vals;
        }

        public virtual void MakeContinuous()
        {
            Make_continuous();
        }

        public virtual void MakeInteger()
        {
            Make_integer();
        }

        /// <summary>
        /// Swaps rows and columns of a two-dimensional variable. A one-dimensional variable of
        /// length n becomes a 1×n variable with unchanged positions, since row-major positions of a
        /// single row equal the original ones.
        /// </summary>
        public virtual Variable Transpose()
        {
            if (shape.Length == 1)
            {
                return new SliceVariable(GetModel(), new int[] { 1, shape[0] }, sparsity, basevar_nativeidxs);
            }
            if (shape.Length > 2)
            {
                throw new DimensionError("Invalid shape for operation");
            }

            long[] rnidxs = new long[basevar_nativeidxs.Length];
            // The result is sparse exactly when the input is. The native index array has the same
            // length either way.
            long[] rsp = sparsity == null ? null : new long[basevar_nativeidxs.Length];
            if (sparsity == null)
            {
                // Dense case walks the result row-major, which is the input column by column.
                int k = 0;
                for (int j = 0; j < shape[1]; j++)
                {
                    for (int i = 0; i < shape[0]; i++)
                    {
                        rnidxs[k] = basevar_nativeidxs[i * shape[1] + j];
                        k++;
                    }
                }
            }
            else
            {
                // Sparse case is a counting sort by column. ptr[c+1] first counts the entries in
                // column c, then the prefix sums turn ptr[c] into the first output slot for column
                // c.
                int[] ptr = new int[shape[1] + 1];
                int nrows = shape[0];
                int ncols = shape[1];
                for (int p = 0; p < sparsity.Length; p++)
                {
                    ptr[(int)(sparsity[p] % ncols + 1L)]++;
                }
                for (int j = 0; j < ncols; j++)
                {
                    ptr[j + 1] += ptr[j];
                }
                // Input positions are row-major ascending, so entries of one column arrive in
                // increasing row order. Each column block therefore comes out ascending without a
                // further sort.
                for (int p = 0; p < sparsity.Length; p++)
                {
                    int col = (int)(sparsity[p] % ncols);
                    rnidxs[ptr[col]] = basevar_nativeidxs[p];
                    // New position = row + col*nrows. In a 2×3 input, (1,2) at position 5 becomes
                    // (2,1) in the 3×2 result, which is 2 + 1*2... more precisely 1 + 2*2 = 5.
                    rsp[ptr[col]] = sparsity[p] / ncols + sparsity[p] % ncols * nrows;
                    ptr[col]++;
                }
            }
            return new SliceVariable(GetModel(), new int[] { shape[1], shape[0] }, rsp, rnidxs);
        }

        public virtual Variable Index(int i0, int i1, int i2)
        {
            return Index(new int[] { i0, i1, i2 });
        }

        public virtual Variable Index(int i0, int i1)
        {
            return Index(new int[] { i0, i1 });
        }

        /// <summary>
        /// Selects one element and reshapes the one-element pick to a zero-dimensional variable. If
        /// the element is absent from a sparse variable, the pick has length 1 with no stored
        /// entries, and the reshape still passes since both sizes are 1.
        /// </summary>
        public virtual Variable Index(int[] index)
        {
            int[,] midxs = new int[1, index.Length];
            for (int i = 0; i < index.Length; i++)
            {
                midxs[0, i] = index[i];
            }
            return Pick(midxs).Reshape(new int[0]);
        }

        Expression Expression.Index(int[] indexes)
        {
            return Index(indexes);
        }

        /// <summary>
        /// Single index into a one-dimensional variable, returned as a zero-dimensional variable.
        /// </summary>
        public virtual Variable Index(int index)
        {
            return Pick(new int[] { index }).Reshape(new int[0]);
        }

        Expression Expression.Index(int i)
        {
            return Index(i);
        }

        /// <summary>
        /// Zips three index arrays of equal length into rows of a multi-index table for a
        /// three-dimensional variable.
        /// </summary>
        public virtual Variable Pick(int[] i0, int[] i1, int[] i2)
        {
            if (shape.Length != 3)
            {
                throw new IndexError("Invalid index");
            }
            if (i0.Length != i1.Length || i0.Length != i2.Length)
            {
                throw new LengthError("Mismatching argument lengths");
            }
            int[,] midxs = new int[i0.Length, 3];
            for (int i = 0; i < i0.Length; i++)
            {
                midxs[i, 0] = i0[i];
                midxs[i, 1] = i1[i];
                midxs[i, 2] = i2[i];
            }
            return Pick(midxs);
        }

        /// <summary>
        /// Two-dimensional version. A wrong dimension count and unequal lengths both raise
        /// IndexError here.
        /// </summary>
        public virtual Variable Pick(int[] i0, int[] i1)
        {
            if (shape.Length != 2 || i0.Length != i1.Length)
            {
                throw new IndexError("Invalid index");
            }
            int[,] midxs = new int[i0.Length, 2];
            for (int i = 0; i < i0.Length; i++)
            {
                midxs[i, 0] = i0[i];
                midxs[i, 1] = i1[i];
            }
            return Pick(midxs);
        }

        /// <summary>
        /// Returns a one-dimensional variable whose i-th element is the element at row i of midxs.
        /// Repeated rows are allowed and repeat the same native index.
        /// </summary>
        public virtual Variable Pick(int[,] midxs)
        {
            if (shape.Length != midxs.GetLength(1))
            {
                throw new IndexError("Invalid index");
            }
            // Every index is checked against its dimension before any work, and one IndexError
            // covers all bad rows.
            bool invalid = false;
            for (int i = 0; i < midxs.GetLength(0); i++)
            {
                for (int j = 0; j < midxs.GetLength(1); j++)
                {
                    if (midxs[i, j] < 0 || midxs[i, j] >= shape[j])
                    {
                        invalid = true;
                    }
                }
            }
            if (invalid)
            {
                throw new IndexError("Invalid index");
            }

            int nd = shape.Length;
            // Row-major strides. For shape {3,4}, strides are {4,1}, so index (2,1) is position 9.
            long[] strides = new long[nd];
            strides[nd - 1] = 1L;
            for (int i = 1; i < nd; i++)
            {
                strides[nd - i - 1] = strides[nd - i] * shape[nd - i];
            }

            int[] rshape = new int[] { midxs.GetLength(0) };
            long[] rnidxs;
            long[] rsp = null;
            if (sparsity == null)
            {
                rnidxs = new long[midxs.GetLength(0)];
                for (int i = 0; i < midxs.GetLength(0); i++)
                {
                    long idx = 0L;
                    for (int j = 0; j < nd; j++)
                    {
                        idx += strides[j] * midxs[i, j];
                    }
                    rnidxs[i] = basevar_nativeidxs[(int)idx];
                }
            }
            else
            {
                // Sparse case: a picked element is kept only if its position is found in sparsity.
                // Its result position is the row number i, so the result's positions are
                // ascending.
                int rnnz = 0;
                for (int i = 0; i < midxs.GetLength(0); i++)
                {
                    long idx = 0L;
                    for (int j = 0; j < nd; j++)
                    {
                        idx += strides[j] * midxs[i, j];
                    }
                    if (CommonTools.BinarySearch(sparsity, idx) >= 0)
                    {
                        rnnz++;
                    }
                }
                rnidxs = new long[rnnz];
                rsp = new long[rnnz];
                int pos = 0;
                for (int i = 0; i < midxs.GetLength(0); i++)
                {
                    long idx = 0L;
                    for (int j = 0; j < nd; j++)
                    {
                        idx += strides[j] * midxs[i, j];
                    }
                    int k = CommonTools.BinarySearch(sparsity, idx);
                    if (k >= 0)
                    {
                        rnidxs[pos] = basevar_nativeidxs[k];
                        rsp[pos] = i;
                        pos++;
                    }
                }
                // When every picked element is present, the sparsity is dropped and the result is
                // dense.
                if (rnnz == midxs.GetLength(0))
                {
                    rsp = null;
                }
            }
            return new SliceVariable(GetModel(), rshape, rsp, rnidxs);
        }

        Expression Expression.Pick(int[,] indexrows)
        {
            return Pick(indexrows);
        }

        /// <summary>
        /// One-dimensional pick: the result's i-th element is element idxs[i], with the same
        /// presence and density rules as the multi-index Pick.
        /// </summary>
        public virtual Variable Pick(int[] idxs)
        {
            if (shape.Length != 1)
            {
                throw new IndexError("Invalid index");
            }
            bool invalid = false;
            for (int i = 0; i < idxs.Length; i++)
            {
                if (idxs[i] < 0 || idxs[i] >= shape[0])
                {
                    invalid = true;
                }
            }
            if (invalid)
            {
                throw new IndexError("Invalid index");
            }

            long[] rnidxs;
            long[] rsp = null;
            if (sparsity == null)
            {
                rnidxs = new long[idxs.Length];
                for (int i = 0; i < idxs.Length; i++)
                {
                    rnidxs[i] = basevar_nativeidxs[idxs[i]];
                }
            }
            else
            {
                int rnnz = 0;
                for (int i = 0; i < idxs.Length; i++)
                {
                    if (CommonTools.BinarySearch(sparsity, (long)idxs[i]) >= 0)
                    {
                        rnnz++;
                    }
                }
                rnidxs = new long[rnnz];
                rsp = new long[rnnz];
                int pos = 0;
                for (int i = 0; i < idxs.Length; i++)
                {
                    int k = CommonTools.BinarySearch(sparsity, (long)idxs[i]);
                    if (k >= 0)
                    {
                        rsp[pos] = i;
                        rnidxs[pos] = basevar_nativeidxs[k];
                        pos++;
                    }
                }
                if (rnnz == idxs.Length)
                {
                    rsp = null;
                }
            }
            return new SliceVariable(GetModel(), new int[] { idxs.Length }, rsp, rnidxs);
        }

        Expression Expression.Pick(int[] indexes)
        {
            return Pick(indexes);
        }

        /// <summary>
        /// Anti-diagonal of a 2-D variable, stepping down one row and left one column. index &gt;=
        /// 0 starts in row 0 at column cols−1−index; a negative index starts in row −index at the
        /// last column. For a 3×4 variable with index 0, the elements are (0,3),(1,2),(2,1).
        /// </summary>
        public virtual Variable Antidiag(int index)
        {
            if (shape.Length != 2)
            {
                throw new DimensionError("antidiag() only works on two-dimensional objects");
            }
            if (index >= shape[1] || -index >= shape[0])
            {
                throw new IndexError("Diagonal index out of bounds");
            }
            if (index >= 0)
            {
                // The length is the smaller of the rows and the columns available to the left of
                // the start column, which here is cols−index.
                return General_diag(new int[] { 0, shape[1] - 1 - index }, new int[] { 1, -1 }, shape[0] < shape[1] - index ? shape[0] : shape[1] - index);
            }
            return General_diag(new int[] { -index, shape[1] - 1 }, new int[] { 1, -1 }, shape[1] < shape[0] + index ? shape[1] : shape[0] + index);
        }

        public virtual Variable Antidiag()
        {
            if (shape.Length != 2)
            {
                throw new DimensionError("antidiag() only works on two-dimensional objects");
            }
            return General_diag(new int[] { 0, shape[1] - 1 }, new int[] { 1, -1 }, shape[0] < shape[1] ? shape[0] : shape[1]);
        }

        /// <summary>
        /// Diagonal at offset index: positive is above the main diagonal and negative below. For a
        /// 3×4 variable with index 1, the start is (0,1) and the length is min(3, 4−1) = 3, giving
        /// (0,1),(1,2),(2,3).
        /// </summary>
        public virtual Variable Diag(int index)
        {
            if (shape.Length != 2)
            {
                throw new DimensionError("diag() only works on two-dimensional objects");
            }
            if (index >= shape[1] || -index >= shape[0])
            {
                throw new IndexError("Diagonal index out of bounds");
            }
            if (index >= 0)
            {
                return General_diag(new int[] { 0, index }, new int[] { 1, 1 }, shape[0] < shape[1] - index ? shape[0] : shape[1] - index);
            }
            // Below the diagonal the start is (−index, 0), and the length is bounded by the
            // columns and by the rows remaining, rows+index.
            return General_diag(new int[] { -index, 0 }, new int[] { 1, 1 }, shape[1] < shape[0] + index ? shape[1] : shape[0] + index);
        }

        public virtual Variable Diag()
        {
            if (shape.Length != 2)
            {
                throw new DimensionError("diag() only works on two-dimensional objects");
            }
            return General_diag(new int[] { 0, 0 }, new int[] { 1, 1 }, shape[0] < shape[1] ? shape[0] : shape[1]);
        }

        /// <summary>
        /// Selects num elements along a straight line from firstidx, moving step in each dimension.
        /// The step becomes one linear stepsize: for a 3×4 shape, step {1,1} gives 5 and step
        /// {1,−1} gives 3. Only the start is bounds-checked; the callers choose num so the line
        /// stays inside.
        /// </summary>
        private Variable General_diag(int[] firstidx, int[] step, int num)
        {
            int nd = shape.Length;
            if (nd != firstidx.Length || nd != step.Length)
            {
                throw new DimensionError("Invalid start or step definition");
            }
            for (int i = 0; i < nd; i++)
            {
                if (firstidx[i] < 0 || firstidx[i] >= shape[i])
                {
                    throw new LengthError("Start element is out of bounds");
                }
            }

            long[] strides = new long[nd];
            strides[nd - 1] = 1L;
            for (int i = 1; i < nd; i++)
            {
                strides[nd - i - 1] = strides[nd - i] * shape[nd - i];
            }
            long start = 0L;
            for (int i = 0; i < step.Length; i++)
            {
                start += firstidx[i] * strides[i];
            }
            long stepsize = 0L;
            for (int i = 0; i < step.Length; i++)
            {
                stepsize += step[i] * strides[i];
            }

            // Dense case reads position start + stepsize*i directly.
            if (sparsity == null)
            {
                long[] nidxs = new long[num];
                for (int i = 0; i < num; i++)
                {
                    nidxs[i] = basevar_nativeidxs[(int)(start + stepsize * i)];
                }
                return new SliceVariable(GetModel(), new int[] { num }, (long[])null, nidxs);
            }

            // Sparse case keeps only the positions found in sparsity, with result positions
            // 0..num−1 in ascending order.
            int rnnz = 0;
            for (int i = 0; i < num; i++)
            {
                long idx = start + stepsize * i;
                if (CommonTools.BinarySearch(sparsity, idx) >= 0)
                {
                    rnnz++;
                }
            }
            long[] rnidxs = new long[rnnz];
            long[] rsp = new long[rnnz];
            int pos = 0;
            for (int i = 0; i < num; i++)
            {
                long idx = start + stepsize * i;
                int k = CommonTools.BinarySearch(sparsity, idx);
                if (k >= 0)
                {
                    rsp[pos] = i;
                    rnidxs[pos] = basevar_nativeidxs[k];
                    pos++;
                }
            }
            return new SliceVariable(GetModel(), new int[] { num }, rsp, rnidxs);
        }

        /// <summary>
        /// first is inclusive and last exclusive in every dimension. An empty range in any
        /// dimension returns a NilVariable of the slice's empty shape.
        /// </summary>
        public virtual Variable Slice(int[] first, int[] last)
        {
            if (first.Length != last.Length)
            {
                throw new SliceError("Invalid slice");
            }
            if (first.Length != shape.Length)
            {
                throw new DimensionError("Variable shape and slice do not match");
            }
            for (int i = 0; i < shape.Length; i++)
            {
                if (first[i] < 0 || last[i] > shape[i])
                {
                    throw new IndexError("Slice is out of bounds");
                }
                if (first[i] > last[i])
                {
                    throw new SliceError("Invalid slice");
                }
            }

            // Result shape is last − first in each dimension. An empty range anywhere makes rsize
            // 0.
            int nd = shape.Length;
            int[] rshape = new int[nd];
            for (int i = 0; i < nd; i++)
            {
                rshape[i] = last[i] - first[i];
            }
            int rsize = 1;
            for (int i = 0; i < nd; i++)
            {
                rsize *= last[i] - first[i];
            }
            if (rsize == 0)
            {
                return new NilVariable(rshape);
            }

            // Sparse case decodes each stored position into a multi-index by repeated remainder
            // and division from the last dimension, and keeps it when every coordinate lies in
            // [first, last).
            if (sparsity != null)
            {
                int rnnz = 0;
                int[] midx = new int[nd];
                for (int p = 0; p < sparsity.Length; p++)
                {
                    long idx = sparsity[p];
                    for (int i = 1; i < nd; i++)
                    {
                        midx[nd - i] = (int)(idx % shape[nd - i]);
                        idx /= shape[nd - i];
                    }
                    midx[0] = (int)idx;
                    int k = 0;
                    // k stops at the first coordinate outside the box, so k == nd means the
                    // element is inside.
                    while (k < nd && midx[k] >= first[k] && midx[k] < last[k])
                    {
                        k++;
                    }
                    if (k == nd)
                    {
                        rnnz++;
                    }
                }

                // Second pass fills the arrays sized by the count above, repeating the same
                // decoding.
                int pos = 0;
                long[] rnidxs = new long[rnnz];
                long[] rsp = new long[rnnz];
                for (int p = 0; p < sparsity.Length; p++)
                {
                    long idx = sparsity[p];
                    for (int i = 1; i < nd; i++)
                    {
                        midx[nd - i] = (int)(idx % shape[nd - i]);
                        idx /= shape[nd - i];
                    }
                    midx[0] = (int)idx;
                    int k = 0;
                    while (k < nd && midx[k] >= first[k] && midx[k] < last[k])
                    {
                        k++;
                    }
                    if (k == nd)
                    {
                        rnidxs[pos] = basevar_nativeidxs[p];
                        int ridx = 0;
                        for (int i = 0; i < nd; i++)
                        {
                            // Re-encodes the shifted coordinates row-major in the result shape.
                            // Input order is row-major, and so is order within the box, so the
                            // positions stay ascending.
                            ridx = ridx * rshape[i] + (midx[i] - first[i]);
                        }
                        rsp[pos] = ridx;
                        pos++;
                    }
                }
                return new SliceVariable(GetModel(), rshape, rsp, rnidxs);
            }

            // Dense case walks the box with an odometer. counter holds the current multi-index,
            // and offsets[i] holds the linear input position of (counter[0..i], first[i+1..]), so
            // offsets[nd−1] is the element being read.
            long[] nidxs = new long[rsize];
            int[] strides = new int[nd];
            strides[nd - 1] = 1;
            for (int i = 1; i < nd; i++)
            {
                strides[nd - i - 1] = strides[nd - i] * shape[nd - i];
            }
            int start = 0;
            for (int i = 0; i < nd; i++)
            {
                start += first[i] * strides[i];
            }
            int[] offsets = new int[nd];
            for (int i = 0; i < nd; i++)
            {
                offsets[i] = start;
            }
            int[] counter = new int[nd];
            for (int i = 0; i < nd; i++)
            {
                counter[i] = first[i];
            }

            // Trace for shape 3×4, first (1,1), last (3,3): strides are (4,1) and the start is 5.
            // The walk reads 5, 6, wraps to row 2 with offset 9, then reads 9, 10.
            for (int p = 0; p < rsize; p++)
            {
                nidxs[p] = basevar_nativeidxs[offsets[nd - 1]];
                counter[nd - 1]++;
                offsets[nd - 1] += strides[nd - 1];
                if (counter[nd - 1] >= last[nd - 1])
                {
                    int k = nd - 1;
                    // Carries into outer dimensions while the inner ones overflow: resets each
                    // inner counter to first and advances the next outer counter and offset by
                    // that dimension's stride.
                    while (k > 0 && counter[k] >= last[k])
                    {
                        counter[k] = first[k];
                        counter[k - 1]++;
                        offsets[k - 1] += strides[k - 1];
                        k--;
                    }
                    // Inner offsets restart from the offset of the dimension just advanced, which
                    // is the start of its next row within the box.
                    for (int i = k + 1; i < nd; i++)
                    {
                        offsets[i] = offsets[k];
                    }
                }
            }
            return new SliceVariable(GetModel(), rshape, (long[])null, nidxs);
        }

        Expression Expression.Slice(int[] firsta, int[] lasta)
        {
            return Slice(firsta, lasta);
        }

        /// <summary>
        /// One-dimensional range slice over [first, last). The full range returns this variable
        /// itself, and an empty range returns a NilVariable of length 0.
        /// </summary>
        public virtual Variable Slice(int first, int last)
        {
            if (shape.Length != 1)
            {
                throw new DimensionError("Variable shape and slice do not match");
            }
            if (first == 0 && last == shape[0])
            {
                return this;
            }
            if (first < 0 || last > shape[0])
            {
                throw new IndexError("Slice is out of bounds");
            }
            if (first > last)
            {
                throw new SliceError("Invalid slice");
            }
            if (first == last)
            {
                return new NilVariable(new int[] { 0 });
            }

            if (sparsity != null)
            {
                int n = last - first;
                // The stored entries between the positions BinarySearchL gives for first and for
                // last are the ones copied. cnt is clamped at zero.
                int begin = CommonTools.BinarySearchL(sparsity, first);
                int end = CommonTools.BinarySearchL(sparsity, last);
                int cnt = end > begin ? end - begin : 0;
                long[] rsp = new long[cnt];
                long[] rnidxs = new long[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    // Positions are shifted down by first so they index the result.
                    rsp[i] = sparsity[begin + i] - first;
                }
                for (int i = 0; i < cnt; i++)
                {
                    rnidxs[i] = basevar_nativeidxs[begin + i];
                }
                return new SliceVariable(GetModel(), new int[] { n }, rsp, rnidxs);
            }

            // Dense case copies the contiguous run of native indices from first.
            int num = last - first;
            long[] nidxs = new long[num];
            Tools.Arraycopy(basevar_nativeidxs, first, nidxs, 0, num);
            return new SliceVariable(GetModel(), new int[] { num }, (long[])null, nidxs);
        }

        Expression Expression.Slice(int first, int last)
        {
            return Slice(first, last);
        }

        /// <summary>
        /// Wraps this variable in an ExprFromVar.
        /// </summary>
        public virtual Expression AsExpr()
        {
            return new ExprFromVar(this);
        }

        /// <summary>
        /// Copies this variable's positions and native indices into the caller's arrays at the
        /// given offsets, and returns the number written. Dense variables write positions 0..n−1.
        /// The parameters share names with the fields, which is why the fields are read through
        /// this.
        /// </summary>
        public virtual int Inst(int spoffset, long[] sparsity, int nioffset, long[] basevar_nativeidxs)
        {
            long[] nidxs = this.basevar_nativeidxs;
            long[] sp = this.sparsity;
            if (sp == null)
            {
                for (int i = 0; i < nidxs.Length; i++)
                {
                    sparsity[i + spoffset] = i;
                    basevar_nativeidxs[i + nioffset] = nidxs[i];
                }
            }
            else
            {
                for (int i = 0; i < sp.Length; i++)
                {
                    sparsity[spoffset + i] = sp[i];
                    basevar_nativeidxs[i + nioffset] = nidxs[i];
                }
            }
            return this.basevar_nativeidxs.Length;
        }

        /// <summary>
        /// Number of stored elements, which is the count Inst writes.
        /// </summary>
        public virtual int NumInst()
        {
            return basevar_nativeidxs.Length;
        }

        /// <summary>
        /// Writes a full-size, row-major native index layout starting at offset. Absent positions
        /// of a sparse variable are filled with 0, so nindex needs GetSize() free slots from
        /// offset.
        /// </summary>
        public virtual void Inst(int offset, long[] nindex)
        {
            if (sparsity == null)
            {
                for (int i = 0; i < basevar_nativeidxs.Length; i++)
                {
                    nindex[offset + i] = basevar_nativeidxs[i];
                }
                return;
            }
            int[] dims = GetShape();
            int size = 1;
            for (int i = 0; i < dims.Length; i++)
            {
                size *= dims[i];
            }
            for (int i = 0; i < size; i++)
            {
                nindex[offset + i] = 0L;
            }
            for (int i = 0; i < sparsity.Length; i++)
            {
                nindex[(int)(offset + sparsity[i])] = basevar_nativeidxs[i];
            }
        }

        /// <summary>
        /// Sets primal or dual values from a vector covering every element of the shape. For a
        /// sparse variable, it builds a full-size native index array in which absent positions hold
        /// 0 and passes values unchanged, so values must have GetSize() entries.
        /// </summary>
        public virtual void Set_values(double[] values, bool primal)
        {
            if (sparsity == null)
            {
                GetModel().SetVariableValues(primal, basevar_nativeidxs, values);
                return;
            }
            int size = 1;
            for (int i = 0; i < shape.Length; i++)
            {
                size *= shape[i];
            }
            long[] nidxs = new long[size];
            for (int i = 0; i < basevar_nativeidxs.Length; i++)
            {
                nidxs[(int)sparsity[i]] = basevar_nativeidxs[i];
            }
            GetModel().SetVariableValues(primal, nidxs, values);
        }

        /// <summary>
        /// Reads lower or upper bound duals into target from offset. A sparse variable expands to a
        /// full-size native index array, with 0 at absent positions, so target receives GetSize()
        /// values.
        /// </summary>
        protected internal virtual void Dual_lu(int offset, double[] target, bool lower)
        {
            if (sparsity == null)
            {
                this.model.GetVariableDuals(lower, basevar_nativeidxs, target, offset);
                return;
            }
            long[] nidxs = new long[GetSize()];
            for (int i = 0; i < sparsity.Length; i++)
            {
                nidxs[(int)sparsity[i]] = basevar_nativeidxs[i];
            }
            this.model.GetVariableDuals(lower, nidxs, target, offset);
        }

        /// <summary>
        /// Reads primal or dual values into target from offset, using the same full-size expansion
        /// as Dual_lu when sparse.
        /// </summary>
        public virtual void Values(int offset, double[] target, bool primal)
        {
            if (sparsity == null)
            {
                this.model.GetVariableValues(primal, basevar_nativeidxs, target, offset);
                return;
            }
            long[] nidxs = new long[GetSize()];
            for (int i = 0; i < sparsity.Length; i++)
            {
                nidxs[(int)sparsity[i]] = basevar_nativeidxs[i];
            }
            this.model.GetVariableValues(primal, nidxs, target, offset);
        }

        /// <summary>
        /// Passes all stored native indices to the model to mark them continuous; MakeContinuous
        /// forwards here.
        /// </summary>
        public virtual void Make_continuous()
        {
            GetModel().Make_continuous(basevar_nativeidxs);
        }

        /// <summary>
        /// Passes all stored native indices to the model to mark them integer; MakeInteger forwards
        /// here.
        /// </summary>
        public virtual void Make_integer()
        {
            GetModel().Make_integer(basevar_nativeidxs);
        }
    }
}
