//
//   Purpose:  Implements parameters in Fusion.
//
using System;
using EVNEREL = evnerel;
using evnerel.fusion.Utils;

namespace  evnerel.fusion
{

    /// <summary>
    /// Represents an n-dimensional array of model parameters as a shape plus a list of parameter
    /// indexes, one per stored element. An optional list of row-major linear positions marks which
    /// elements are stored when the parameter is sparse, and the code searches it as an ascending
    /// list. Indexing, picking, slicing, transposing and reshaping each return a ParameterImpl over
    /// the same Model instead of changing this one; apart from the scalar transpose, that result is
    /// new. No method writes to the fields after the constructors. Eval writes the stored elements
    /// into a WorkStack as expression rows, and GetValue and SetValue pass the index list to the
    /// Model to read or write the numbers.
    /// </summary>
    public class ParameterImpl : Parameter, Expression
    {
        /// <summary>
        /// Element count of the full shape, whether dense or sparse; the main constructor computes
        /// it with Set.Size, and Slice(int,int) and SetValue(double) use it.
        /// </summary>
        private long Size;
        /// <summary>
        /// Parameter index of each stored element. When dense, there is one per element in
        /// row-major order. When sparse, there is one per entry of Sp. Its length is therefore the
        /// stored-element count.
        /// </summary>
        private int[] Nidxs;
        /// <summary>
        /// Null for a dense parameter. Otherwise it holds the row-major linear positions of the
        /// stored elements, and entry i pairs with Nidxs[i]; the binary and linear searches below
        /// rely on it being ascending.
        /// </summary>
        private long[] Sp;  // Sparisity structure
        /// <summary>
        /// Dimension sizes; a zero-length array is a scalar, as Index produces.
        /// </summary>
        private int[] Shape;
        private Model Model;

        // This is an internal copy-constructor used when cloning a model.
        // We already know that the other is a part of the correct model
        // otherwise we wouldn't be cloning it.
        protected internal ParameterImpl(ParameterImpl other, Model model)
        {
            // The arrays are shared with other, not duplicated; this works because no method here
            // writes into them after construction.
            Model = model;
            Shape = other.Shape;
            Sp    = other.Sp;
            Size  = other.Size;
            Nidxs = other.Nidxs;
        }
        protected internal ParameterImpl(Model model, int[] shape, long[] sp, int[] nidxs)
        {
            // Sp is kept exactly as passed, so Transpose, Reshape and the vector transpose share
            // it with their source parameter.
            Model = model;
            Shape = Tools.Arraycopy(shape);
            Sp    = sp;
            Size  = Set.Size(shape);
            Nidxs = Tools.Arraycopy(nidxs);
        }

        // Semi-internal: used to handle copying of parameters when the underlying model
        // is cloned. Effectively equivalent to the copy-constructor.
        public virtual Parameter Clone(Model m) { return new ParameterImpl(this, m); }

        /// <summary>
        /// Produces text such as Parameter((2,3),sparse) for a sparse 2x3 parameter, or
        /// Parameter(()) for a scalar.
        /// </summary>
        public override String ToString()
        {
            StringBuffer sb = new StringBuffer().A("Parameter((");
            if (Shape.Length > 0)
            {
                sb.A(Shape[0]);
                for (int i = 1, n = Shape.Length; i < n; ++i) sb.A(",").A(Shape[i]);
            }
            sb.A(")");
            if (Sp != null) sb.A(",sparse");
            sb.A(")");
            return sb.ToString();
        }

        // Expression interface methods

        public virtual Parameter Pick(int[,] midxs)
        {
            // Each row of midxs is one multi-index, so its column count must equal the number of
            // dimensions. The result is 1-D with one element per row, in row order, and repeated
            // rows give repeated elements.
            if (Shape.Length != midxs.GetLength(1))
                throw new IndexError("Invalid index");

            bool outside = false;
            // Every index is checked before any work is done, so one bad entry throws IndexError
            // without building a partial result.
            for (int i = 0, n = midxs.GetLength(0); i < n; ++i)
                for (int j = 0, m = midxs.GetLength(1); j < m; ++j)
                    if (midxs[i, j] < 0 || midxs[i, j] >= Shape[j])
                        outside = true;
            if (outside) throw new IndexError("Invalid index");

            int nd = Shape.Length;
            // Row-major strides with the last dimension fastest: shape {2,3,4} gives {12,4,1}, so
            // index (1,2,3) maps to 12+8+3 = 23.
            long[] strides = new long[nd];
            strides[nd - 1] = 1;
            for (int i = 1, n = nd; i < n; ++i)
                strides[nd - i - 1] = strides[nd - i] * Shape[nd - i];

            int[] sp_nd = new int[] { midxs.GetLength(0) };
            long[] sp_sp;

            int[] sp_nidxs;

            if (Sp == null) // This is not a sparse matrix - most general case right now.
            {
                // Dense case: every linear position has an entry, so the position indexes Nidxs
                // directly.
                sp_nidxs = new int[midxs.GetLength(0)];

                for (int i = 0, n = midxs.GetLength(0); i < n; ++i)
                {
                    long k = 0;
                    for (int j = 0, m = nd; j < m; ++j)
                        k += strides[j] * midxs[i, j];
                    sp_nidxs[i] = Nidxs[(int)k];
                }
                sp_sp = null;
            }
            else // Sparse parameters go here
            {
                // Two passes over the rows. The first counts how many picked positions are stored,
                // so the output arrays can be sized exactly, and the second fills them.
                int nnz = 0;
                for (int i = 0, n = midxs.GetLength(0); i < n; ++i)
                {
                    long k = 0;
                    for (int j = 0, m = nd; j < m; ++j)
                        k += strides[j] * midxs[i, j];
                    // A non-negative search result is the slot of k in Sp, which is also the
                    // matching slot in Nidxs.
                    if (CommonTools.BinarySearch(Sp, k) >= 0) ++nnz;
                }
                sp_nidxs = new int[nnz];
                sp_sp = new long[nnz];

                nnz = 0;
                for (int i = 0, n = midxs.GetLength(0); i < n; ++i)
                {
                    long k = 0;
                    for (int j = 0, m = nd; j < m; ++j)
                        k += strides[j] * midxs[i, j];
                    int idx = CommonTools.BinarySearch(Sp, k);
                    if (idx >= 0)
                    {
                        sp_nidxs[nnz] = Nidxs[idx];
                        // The new position is the row number i in the result, not the old linear
                        // position. Because i only grows, the new positions stay ascending.
                        sp_sp[nnz] = i;
                        ++nnz;
                    }

                }

                // When every picked element is stored, dropping the sparsity list marks the result
                // as dense.
                if (nnz == midxs.GetLength(0)) sp_sp = null;
            }

            return new ParameterImpl(Model, sp_nd, sp_sp, sp_nidxs);
        }
        /// <summary>
        /// Explicit Expression implementation that forwards to the typed Pick, so both interfaces
        /// yield the same result.
        /// </summary>
        Expression Expression.Pick(int[,] indexrows)
        {
            return Pick(indexrows);
        }
        /// <summary>
        /// 1-D counterpart of the multi-index Pick: each entry of idxs is a position along the only
        /// dimension, and the result has idxs.Length elements.
        /// </summary>
        public virtual Parameter Pick(int[] idxs)
        {
            if (Shape.Length != 1)
                throw new IndexError("Invalid index");

            bool outside = false;
            for (int i = 0, n = idxs.Length; i < n; ++i)
                if (idxs[i] < 0 || idxs[i] >= Shape[0])
                    outside = true;
            if (outside) throw new IndexError("Invalid index");

            int[] nidxs;
            long[] sp = null;

            if (Sp == null)
            {
                nidxs = new int[idxs.Length];
                for (int i = 0, n = idxs.Length; i < n; ++i)
                    nidxs[i] = Nidxs[idxs[i]];
            }
            else
            {
                // Same count-then-fill scheme as the multi-index Pick. For example, Sp {1,4} with
                // idxs {4,2,1} keeps result positions 0 and 2, carrying the indexes stored for 4
                // and 1.
                int nnz = 0;
                for (int i = 0, n = idxs.Length; i < n; ++i)
                    if (CommonTools.BinarySearch(Sp, (long)idxs[i]) >= 0) ++nnz;

                nidxs = new int[nnz];
                sp = new long[nnz];
                int ii = 0;
                for (int i = 0, n = idxs.Length; i < n; ++i)
                {
                    int k = CommonTools.BinarySearch(Sp, (long)idxs[i]);
                    if (k >= 0)
                    {
                        sp[ii] = i;
                        nidxs[ii] = Nidxs[k];
                        ii++;
                    }
                }
                if (nnz == idxs.Length) sp = null;
            }

            return new ParameterImpl(Model, new int[] { idxs.Length }, sp, nidxs);
        }
        Expression Expression.Pick(int[] indexes)
        {
            return Pick(indexes);
        }

        /// <summary>
        /// Returns a scalar (empty shape) holding one element; the index must lie inside Shape in
        /// every dimension.
        /// </summary>
        public virtual Expression Index(int[] indexes)
        {
            if (Shape.Length != indexes.Length)
                throw new DimensionError("Index has incorrect dimension");

            for (int i = 0, n = indexes.Length; i < n; ++i)
                if (indexes[i] < 0 || indexes[i] >= Shape[i])
                    throw new IndexError("Index out of bounds");

            if (Sp == null)
            {
                int nd = indexes.Length;
                // Horner form of the row-major position: for shape {2,3} and index {1,2}, k =
                // 1*3+2 = 5.
                long k = indexes[0];
                for (int i = 1, n = nd; i < n; ++i)
                    k = k * Shape[i] + indexes[i];

                return new ParameterImpl(Model, new int[] { }, null,
                                      new int[] { Nidxs[(int)k] });
            }
            else
            {
                int nd = indexes.Length;
                long k = indexes[0];
                for (int i = 1, n = nd; i < n; ++i)
                    k = k * Shape[i] + indexes[i];

                // Linear scan over the ascending Sp that stops at the first position not below k,
                // which is the match if one exists.
                int j = 0;
                while (j < Sp.Length && Sp[j] < k) ++j;
                // An element outside the pattern yields a sparse scalar with no stored entries, a
                // structural zero, rather than an error.
                if (j < Sp.Length && Sp[j] == k)
                    return new ParameterImpl(Model, new int[] { }, null,
                                          new int[] { Nidxs[j] });
                else
                    return new ParameterImpl(Model, new int[] { }, new long[] { },
                                          new int[] { });
            }
        }
        /// <summary>
        /// 1-D shortcut of Index(int[]): the position is i itself, so no linearization is needed.
        /// </summary>
        public virtual Expression Index(int i)
        {
            if (Shape.Length != 1)
                throw new DimensionError("Index has incorrect dimension");

            if (i < 0 || i >= Shape[0])
                throw new IndexError("Index out of bounds");

            if (Sp == null)
            {
                return new ParameterImpl(Model, new int[] { }, null,
                    new int[] { Nidxs[i] });
            }
            else
            {
                int j = 0;
                while (j < Sp.Length && Sp[j] < i) ++j;
                if (j < Sp.Length && Sp[j] == i)
                    return new ParameterImpl(Model, new int[] { }, null,
                                          new int[] { Nidxs[j] });
                else
                    return new ParameterImpl(Model, new int[] { }, new long[] { },
                                          new int[] { });
            }
        }

        public virtual void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
        {
            int nd = this.Shape.Length;
            int nnz = this.Nidxs.Length;
            bool sparse = this.Sp != null;

            // Alloc_expr gets the dimension count, the stored-element count and the sparse flag.
            // The *_base fields read next give where each block of the expression starts inside
            // rs's I32, I64 and F64 arrays.
            rs.Alloc_expr(nd, nnz, this.Nidxs.Length, sparse, this.Nidxs.Length);
            int[] rp_i32 = rs.I32;
            long[] rp_i64 = rs.I64;
            double[] rp_f64 = rs.F64;

            int rp_ptr = rs.Ptr_base;
            int rp_nidxs = rs.Nidxs_base;
            int rp_cof = rs.Cof_base;
            int rp_shape = rs.Shape_base;
            int rp_codeptr = rs.Codeptr_base;
            int rp_code = rs.Code_base;
            int rp_cconst = rs.Cconst_base;
            int rp_sp = rs.Sp_base;


            rp_i32[rp_ptr + 0] = 0;
            {
                for (int j = 0, n = nd; j < n; ++j)
                    rp_i32[rp_shape + j] = Shape[j];
            }
            {
                // Each row gets one term whose variable index and coefficient are both zero. The
                // parameter itself is carried by the code block written further down.
                for (int j = 0, n = nnz; j < n; ++j)
                    rp_i64[rp_nidxs + j] = 0;
            }
            {
                for (int j = 0, n = nnz; j < n; ++j)
                    rp_f64[rp_cof + j] = 0;
            }
            // Row pointers. Trivial steps.
            {
                // ptr[j] = j over nnz+1 entries gives row j exactly the single term at offset j.
                for (int j = 0, n = nnz + 1; j < n; ++j)
                    rp_i32[rp_ptr + j] = j;
            }
            // Code. Code is constant
            if (nnz > 0)
                for (int j = 0, n = nnz + 1; j < n; ++j)
                    rp_i32[rp_codeptr + j] = j;
            // Sparsity
            if (sparse)
                for (int j = 0, n = nnz; j < n; ++j)
                    rp_i64[rp_sp + j] = this.Sp[j];

            {
                // Each term gets one code entry of value 1, and its constant, written next, is the
                // parameter index as a double. The codeptr[j] = j loop above marks these one-entry
                // spans.
                for (int j = 0, n = nnz; j < n; ++j)
                    rp_i32[rp_code + j] = 1;
            }
            {
                for (int j = 0, n = nnz; j < n; ++j)
                    rp_f64[rp_cconst + j] = this.Nidxs[j];
            }
        }

        /// <summary>
        /// Answers false whenever a caller asks whether to compress this expression when caching.
        /// </summary>
        public virtual bool Compress_when_caching() { return false; }

        /// <summary>
        /// Entry point without caching: it goes through Recursive_eval with cache_eval false, which
        /// calls back into the four-argument Eval.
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
        /// Writes one position per stored element into dest, starting at offset. A sparse parameter
        /// writes Sp; a dense one writes 0..n-1, since it stores every position. dest needs room
        /// for GetNumNonzero entries past offset.
        /// </summary>
        public virtual void GetSp(long[] dest, int offset)
        {
            if (this.Sp != null)
                for (int i = 0, len = this.Sp.Length; i < len; ++i)
                    dest[i + offset] = this.Sp[i];
            else
                for (int i = 0, len = Nidxs.Length; i < len; ++i)
                    dest[i + offset] = i;
        }
        public virtual bool IsSparse() { return Sp != null; }

        #region ---- operations -------------

        /// <summary>
        /// Box slice with half-open ranges [astart[i], astop[i]). Each range must be non-empty and
        /// inside Shape, and the result shape is astop minus astart.
        /// </summary>
        public virtual Parameter Slice(int[] astart, int[] astop)
        {
            if (astart.Length != astop.Length || astart.Length != Shape.Length)
                throw new DimensionError("Invalid index dimension");

            int nd = astart.Length;
            for (int i = 0, n = nd; i < n; ++i)
                if (astart[i] < 0 || astart[i] >= astop[i]
                    || astop[i] > Shape[i])
                    throw new IndexError("Invalid index");


            long[] strides = new long[nd];
            strides[nd - 1] = 1;
            for (int i = 1, n = nd; i < n; ++i)
                strides[nd - i - 1] = strides[nd - i] * Shape[nd - i];

            int[] idx = new int[nd];

            int[] nshape = new int[nd];
            int nnz;
            for (int i = 0, n = nd; i < n; ++i)
                nshape[i] = astop[i] - astart[i];

            // We check if this is backed by a sparse parameter
            if (Sp == null)
            {
                nnz = 1;
                for (int i = 0, n = nd; i < n; ++i)
                    nnz *= nshape[i];

                int[] nidxs = new int[nnz];


                int nk = 0;

                // Dense case: k runs over every position in row-major order and is decoded back to
                // a multi-index. For shape {2,3} with strides {3,1}, k = 4 gives idx {1,1}. skip
                // is true when idx is inside the box, and those elements are kept, already in the
                // slice's row-major order.
                for (int k = 0, n = Nidxs.Length; k < n; ++k)
                {
                    for (int j = 0, m = nd; j < m; ++j)
                        idx[j] = (int)((k / strides[j]) % Shape[j]);
                    bool skip = true;
                    for (int j = 0, m = nd; j < m; ++j)
                        skip &= (astart[j] <= idx[j] && idx[j] < astop[j]);
                    if (skip)
                    {
                        nidxs[nk] = Nidxs[k];
                        ++nk;
                    }
                }

                return new ParameterImpl(Model, nshape, null, nidxs);
            }
            else
            {
                // Sparse case: the same decoding is applied to each stored position Sp[k], first
                // only to count kept elements for sizing.
                int nk = 0;
                for (int k = 0, n = Nidxs.Length; k < n; ++k)
                {
                    for (int j = 0, m = nd; j < m; ++j)
                        idx[j] = (int)((Sp[k] / strides[j]) % Shape[j]);
                    bool skip = true;
                    for (int j = 0, m = nd; j < m; ++j)
                        skip &= (astart[j] <= idx[j] && idx[j] < astop[j]);
                    if (skip) nk++;
                }

                int[] nidxs = new int[nk];
                long[] nsp = new long[nk];
                // Strides of the new shape, used to re-encode each kept element relative to
                // astart. Kept positions are visited in ascending order, so the re-encoded ones
                // ascend too.
                long[] rstrides = new long[nd];
                rstrides[nd - 1] = 1;
                for (int j = 1, m = nd; j < m; ++j)
                    rstrides[nd - j - 1] = rstrides[nd - j] * nshape[nd - j];
                // Copy stuff here. Checking for duplicates!
                int cnk = 0;
                for (int k = 0, n = Nidxs.Length; k < n; ++k)
                {
                    for (int j = 0, m = nd; j < m; ++j)
                        idx[j] = (int)((Sp[k] / strides[j]) % Shape[j]);
                    bool skip = true;
                    for (int j = 0, m = nd; j < m; ++j)
                        skip &= (astart[j] <= idx[j] && idx[j] < astop[j]);

                    if (skip)
                    {
                        // Example: shape {3,4} sliced from {1,1} to {3,3} gives new shape {2,2}
                        // and rstrides {2,1}. Old position 6 is (1,2), which becomes (0,1), so its
                        // new position is 1.
                        long newk = 0;
                        for (int j = 0, m = nd; j < m; ++j)
                            newk += (idx[j] - astart[j]) * rstrides[j];
                        nsp[cnk] = newk;
                        nidxs[cnk] = Nidxs[k];
                        ++cnk;
                    }
                }
                return new ParameterImpl(Model, nshape, nsp, nidxs);
            }
        }

        Expression Expression.Slice(int[] firsta, int[] lasta)
        {
            return Slice(firsta, lasta);
        }

        /// <summary>
        /// Handles at most two dimensions. A scalar is returned unchanged, and a length-n vector
        /// becomes a 1 x n row sharing Sp and Nidxs, because its row-major positions are identical.
        /// A matrix becomes ncols x nrows.
        /// </summary>
        public virtual Parameter Transpose()
        {
            switch (Shape.Length)
            {
                case 0:
                    {
                        return this;
                    }
                case 1:
                    {
                        return new ParameterImpl(Model, new int[] { 1, Shape[0] }, Sp, Nidxs);
                    }
                case 2:
                    {
                        int nrows = Shape[0];
                        int ncols = Shape[1];
                        int[] nshape = new int[] { ncols, nrows };
                        // Sparse
                        if (Sp != null)
                        {
                            int[] nidxs = new int[Nidxs.Length];
                            long[] nsp = new long[Sp.Length];
                            // Counting sort by column: acc first counts the stored elements of
                            // each column at acc[col+1], then the prefix sum makes acc[col] the
                            // first output slot of that column.
                            int[] acc = new int[ncols + 1];
                            for (int i = 0, n = Sp.Length; i < n; ++i)
                                acc[1 + ((int)(Sp[i] % ncols))]++;
                            for (int i = 0, n = ncols; i < n; ++i)
                                acc[i + 1] = acc[i + 1] + acc[i];

                            // Scanning Sp in ascending order keeps rows ascending within each
                            // column, so nsp comes out ascending. Example: shape {2,3} with Sp
                            // {1,5} gives acc {0,0,1,2}; (0,1) lands in slot 0 as 1*2+0 = 2, and
                            // (1,2) lands in slot 1 as 2*2+1 = 5.
                            for (int i = 0, n = Sp.Length; i < n; ++i)
                            {
                                long j = Sp[i] / ncols;
                                long k = Sp[i] % ncols;
                                nidxs[acc[k]] = Nidxs[i];
                                nsp[acc[k]] = k * nrows + j;
                                acc[k]++;
                            }

                            return new ParameterImpl(Model, nshape, nsp, nidxs);
                        }
                        else // Dense
                        {
                            int[] nidxs;
                            int k = 0;
                            // Dense case: gathers Nidxs column by column into a buffer that starts
                            // at 1024 entries and doubles when full. It is then trimmed to the
                            // nrows*ncols entries actually written.
                            int[] buf = new int[1024];
                            for (int j = 0; j < ncols; ++j)
                                for (int i = 0; i < nrows; ++i)
                                {
                                    if (k >= buf.Length)
                                    {
                                        int[] newbuf = new int[buf.Length * 2];
                                        Array.Copy(buf, 0, newbuf, 0, buf.Length);
                                        buf = newbuf;
                                    }
                                    buf[k] = Nidxs[i * ncols + j];
                                    ++k;
                                }
                            if (buf.Length > k)
                            {
                                int[] newbuf = new int[k];
                                Array.Copy(buf, 0, newbuf, 0, k);
                                buf = newbuf;
                            }

                            nidxs = buf;
                            return new ParameterImpl(Model, nshape, null, nidxs);
                        }
                    }
                default: throw new DimensionError("Invalid shape for transpose");
            }
        }

        /// <summary>
        /// 1-D slice over [start, stop); stop is checked against Size, which equals Shape[0] here.
        /// </summary>
        public virtual Parameter Slice(int start, int stop)
        {
            if (Shape.Length != 1)
                throw new DimensionError("Invalid index dimension");

            if (start < 0 || start >= stop || stop > Size)
                throw new IndexError("Invalid index");

            int[] nshape;
            if (Sp == null)
            {
                nshape = new int[] { stop - start };
                int[] nidxs;
                int k = 0;
                nidxs = new int[stop - start];
                for (int i = start; i < stop; ++i)
                {
                    nidxs[k] = Nidxs[i];
                    ++k;
                }
                return new ParameterImpl(Model, nshape, null, nidxs);
            }
            else
            {
                // With a sparse parameter we need to find the non-zeroes in the
                // assigned range.
                int nz = 0;
                // Counts and then copies the stored positions inside the range, shifted by start.
                // For start 2, stop 5 and Sp {1,3,6}, only 3 is kept, as position 1.
                for (int i = 0, len = Sp.Length; i < len; ++i)
                    if (start <= Sp[i] && Sp[i] < stop)
                        ++nz;

                int[] nidxs = new int[nz];
                long[] nsp = new long[nz];
                int k = 0;
                for (int i = 0, len = Sp.Length; i < len; ++i)
                    if (start <= Sp[i] && Sp[i] < stop)
                    {
                        nidxs[k] = Nidxs[i];
                        nsp[k] = Sp[i] - start;
                        ++k;
                    }

                return new ParameterImpl(Model, new int[] { stop - start }, nsp, nidxs);
            }
        }

        Expression Expression.Slice(int first, int last)
        {
            return Slice(first, last);
        }

        /// <summary>
        /// Accepts any shape with the same element count. Sp and Nidxs are reused unchanged,
        /// because row-major linear positions do not depend on the shape.
        /// </summary>
        public virtual Parameter Reshape(int[] dims)
        {
            if (Set.Size(dims) != Set.Size(Shape))
                throw new DimensionError("Incompatible shape for resize");
            return new ParameterImpl(Model, dims, Sp, Nidxs);
        }

        #endregion


        #region ---- Parameter <-> Expression conversion -------------
        /// <summary>
        /// Wraps this parameter in an ExprParameter.
        /// </summary>
        public virtual Expression AsExpr()
        {
            return new ExprParameter(this);
        }
        #endregion


        #region ---- General info methods -------------

        /// <summary>
        /// Recomputed from Shape on each call instead of reading Size.
        /// </summary>
        public virtual long GetSize() { return Set.Size(Shape); }
        /// <summary>
        /// Counts stored elements, which equals the full size only for a dense parameter.
        /// </summary>
        public virtual int GetNumNonzero() { return Nidxs.Length; }
        public virtual int GetND() { return Shape.Length; }
        public virtual int[] GetShape() { return Tools.Arraycopy(Shape); }
        public virtual int GetDim(int i) { return Shape[i]; }
        public virtual void GetAllIndexes(int[] dst, int ofs)
        {
            for (int i = 0, len = Nidxs.Length; i < len; ++i)
                dst[ofs + i] = Nidxs[i];
        }

        public virtual int GetIndex(int i) { return Nidxs[i]; }
        #endregion

        #region ---- Value introspection and modification -------------
        /// <summary>
        /// Asks the Model for the values at Nidxs, so the result holds one entry per stored element
        /// in storage order.
        /// </summary>
        public virtual double[] GetValue()
        {
            return Model.GetParameterValue(Nidxs);
        }

        /// <summary>
        /// Takes a full 2-D array matching Shape. A dense parameter flattens it row-major; a sparse
        /// one reads only its stored positions and ignores the other entries.
        /// </summary>
        public virtual void SetValue(double[,] values2)
        {
            if (GetND() != 2 ||
                values2.GetLength(0) != Shape[0] ||
                values2.GetLength(1) != Shape[1])
                throw new LengthError("Mismatching value shape");

            if (Sp == null)
            {
                // Dense parameter
                double[] nvals = new double[Shape[0] * Shape[1]];
                for (int i = 0, n = Shape[0]; i < n; ++i)
                    for (int j = 0, m = Shape[1]; j < m; ++j)
                        nvals[i * Shape[1] + j] = values2[i, j];
                Model.SetParameterValue(Nidxs, nvals);
            }
            else
            {
                // Sparse parameter
                double[] nvals = new double[Sp.Length];
                // Sp[i] decodes to row Sp[i]/Shape[1] and column Sp[i]%Shape[1], so position 5 of
                // a 2x3 parameter reads values2[1,2].
                for (int i = 0, n = Sp.Length; i < n; ++i)
                    nvals[i] = values2[(int)(Sp[i] / Shape[1]), (int)(Sp[i] % Shape[1])];
                Model.SetParameterValue(Nidxs, nvals);
            }
        }

        /// <summary>
        /// A sparse parameter expects values for the full size and gathers those at its stored
        /// positions. A dense one expects exactly one value per stored element and passes the array
        /// on as is.
        /// </summary>
        public virtual void SetValue(double[] values)
        {
            if (Sp != null)
            {
                if (values.Length != GetSize())
                    throw new LengthError("Length of value array is incorrect");
                // Sparse parameter
                double[] nvals = new double[Nidxs.Length];
                for (int i = 0, n = Nidxs.Length; i < n; ++i)
                    nvals[i] = values[(int)Sp[i]];
                Model.SetParameterValue(Nidxs, nvals);
            }
            else
            {
                if (values.Length != Nidxs.Length)
                    throw new LengthError("Length of value array is incorrect for sparse parameter");
                Model.SetParameterValue(Nidxs, values);
            }
        }

        /// <summary>
        /// Builds an array of Size copies of value and hands it to the Model along with Nidxs.
        /// </summary>
        public virtual void SetValue(double value)
        {
            double[] nvals = new double[Size];
            for (long i = 0, n = Size; i < n; ++i) nvals[i] = value;
            Model.SetParameterValue(Nidxs, nvals);
        }

        #endregion
        public virtual Model GetModel() { return Model; }
    }

}
