/*
 * Builds the product of a constant matrix M (Mdim0 by Mdim1) with the transpose of a
 * two-dimensional operand E (n by Mdim1), giving an Mdim0 by n result. Output element (i,k)
 * collects M[i,l] times every nonzero of operand element (k,l), for each column l. The public
 * constructors accept M as a Matrix, a dense row-major array or sorted triplets, and run Validate;
 * the protected one takes its data as already checked. Eval evaluates the operand onto ws and
 * makes a counting pass to size the result. It then allocates the result on rs, and a second pass
 * writes indices, coefficients, per-nonzero code and, when the result is sparse, its sparsity
 * pattern. Separate branches cover each combination of dense or sparse M and dense or sparse
 * operand.
 */
using evnerel;
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
    /// <summary>
    /// Holds M either densely (Msubi and Msubj null, Mval row-major of length Mdim0*Mdim1) or as
    /// triplets sorted by row and then strictly by column; every branch in Eval first tests which
    /// form is stored.
    /// </summary>
    sealed public class ExprCrossDot : BaseExpression
    {
        private Expression Expr;
        private double[] Mval;
        private int[] Msubj;
        private int[] Msubi;
        private int Mdim1;
        private int Mdim0;

        /// <summary>
        /// The shape is computed in the base call before the matrix is read, so a column mismatch
        /// throws DimensionError first; a sparse matrix is copied into triplet arrays sized by its
        /// nonzero count, and a dense one keeps the array from GetDataAsArray with null subscripts.
        /// </summary>
        public ExprCrossDot(Matrix m, Expression expr)
            : base(expr.GetModel(), Computeshape(m.NumRows(), m.NumColumns(), expr.GetShape()))
        {

            long mnnz = m.NumNonzeros();
            Mdim0 = m.NumRows(); Mdim1 = m.NumColumns();
            if (m.IsSparse())
            {
                Msubi = new int[mnnz];
                Msubj = new int[mnnz];
                Mval = new double[mnnz];
                m.GetDataAsTriplets(Msubi, Msubj, Mval);
            }
            else
            {
                Mval = m.GetDataAsArray();
                Msubi = null; Msubj = null;
            }

            // Validate runs after the fields are filled, so invalid matrix data throws out of the
            // constructor.
            Validate(Mdim0, Mdim1, Msubi, Msubj, Mval, expr);

            Expr = expr;
        }

        /// <summary>
        /// Performs no checks of its own; the validated argument lets the public constructors run
        /// Validate while their this(...) arguments are evaluated, before this constructor's base
        /// call computes the shape.
        /// </summary>
        protected internal ExprCrossDot(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr, int validated)
            : base(expr.GetModel(), Computeshape(mdim0, mdim1, expr.GetShape()))
        {
            Mdim0 = mdim0; Mdim1 = mdim1;
            Msubi = msubi; Msubj = msubj; Mval = mval;
            Expr = expr;
        }

        /// <summary>
        /// Dense form: mval__ holds Mdim0*Mdim1 values in row-major order, as read by Mval[i *
        /// Mdim1 + l] in Eval.
        /// </summary>
        public ExprCrossDot(int mdim0__, int mdim1__, double[] mval__, Expression expr__)
            : this(mdim0__, mdim1__, null, null, mval__, expr__, Validate(mdim0__, mdim1__, null, null, mval__, expr__))
        { }

        /// <summary>
        /// Triplet form: the three arrays must have equal length and in-range subscripts, sorted by
        /// row then strictly by column; Validate enforces this, and the grouping and merge loops in
        /// Eval rely on it.
        /// </summary>
        public ExprCrossDot(int mdim0_, int mdim1_, int[] msubi_, int[] msubj_, double[] mval_, Expression expr_)
            : this(mdim0_, mdim1_, msubi_, msubj_, mval_, expr_, Validate(mdim0_, mdim1_, msubi_, msubj_, mval_, expr_))
        { }

        override public void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
        {
            // The operand is evaluated onto ws with rs as scratch, then popped so its header
            // fields and base offsets can be read below; the result is pushed onto rs.
            Expr.Recursive_eval(ws, rs, xs, cache_eval);
            ws.Pop_expr();

            int opernnz = ws.Nnz, operelm = ws.Nelem, ocodes = ws.Ncodeatom;
            bool opersp = ws.Hassp;
            int shape = ws.Shape_base, optr = ws.Ptr_base, osp = ws.Sp_base, idxs = ws.Nidxs_base, cof = ws.Cof_base,
                codeptr = ws.Codeptr_base, code = ws.Code_base, cconst = ws.Cconst_base;
            int[] I32 = ws.I32;
            long[] I64 = ws.I64;
            double[] F64 = ws.F64;

            // opershp0 and opershp1 are the operand's dimensions; mmnnz is used only in the
            // triplet branches.
            int nnz = 0, elm = 0, ncodes = 0, opershp0 = I32[shape], opershp1 = I32[shape + 1], mmnnz = Mval.Length;

            /// First pass: calculate number nonzeros in output result
            if (Msubi == null || Msubj == null)
            {
                // entire matrix is full
                if (!opersp)
                {
                    // Every operand nonzero is repeated once per row of M and every output element
                    // exists, e.g. Mdim0 = 2 and a 4x3 operand with 5 nonzeros give nnz 10 and elm
                    // 8.
                    nnz = opernnz * Mdim0;
                    elm = Mdim0 * opershp0;
                    // Each copied nonzero keeps its code atoms and gains two more, e.g. ocodes 6,
                    // opernnz 3, Mdim0 2 give (6 + 3*2)*2 = 24; an operand without code gives 0.
                    ncodes = ocodes > 0 ? (ocodes + opernnz * 2) * Mdim0 : 0;
                }
                else
                {
                    nnz = opernnz * Mdim0;
                    ncodes = ocodes > 0 ? (ocodes + opernnz * 2) * Mdim0 : 0;
                    {
                        // Counts runs of consecutive sparse elements sharing the same first index
                        // (index / opershp1), which relies on equal first indices being adjacent
                        // in the operand's sparsity; each run yields one output element per row of
                        // M.
                        int p = 0;

                        while (p < operelm)
                        {
                            long col = I64[osp + p] / opershp1; ++p;
                            while (p < operelm && I64[osp + p] / opershp1 == col) ++p;
                            ++elm;
                        }
                    }
                    elm *= Mdim0;
                }
            }
            else
            {
                if (!opersp)
                {
                    // Each distinct row of M with nonzeros produces opershp0 output elements, even
                    // when the selected operand elements hold no nonzeros; nnz adds the nonzeros
                    // of operand element (i, Msubj[l]) for each nonzero l of that M row.
                    int j = 0;
                    while (j < mmnnz)
                    {
                        ++elm;
                        // Because Msubi is sorted, the triplets of one M row form the contiguous
                        // range j1 to j2.
                        int j1 = j; int cj = Msubi[j]; ++j;
                        while (j < mmnnz && Msubi[j] == cj) ++j;
                        int j2 = j;

                        for (int i = 0; i < opershp0; ++i)
                        {
                            for (int l = j1; l < j2; ++l)
                            {
                                int jj = Msubj[l];
                                // A dense operand is stored row-major, so element (i, jj) sits at
                                // pointer slot i*opershp1 + jj; its code atom count is the codeptr
                                // difference over the same nonzero range.
                                int lb = I32[optr + i * opershp1 + jj], ub = I32[optr + i * opershp1 + jj + 1];
                                int rowsp = ub - lb;

                                nnz += rowsp;
                                ncodes += ocodes > 0 ? (I32[codeptr + ub] - I32[codeptr + lb]) + rowsp * 2 : 0;
                            }
                        }
                    }
                    // elm counted distinct M rows above; multiplying by opershp0 gives every pair
                    // of such a row and an operand row.
                    elm *= opershp0;
                }
                else
                {
                    // Output element (cj, col) exists only if M row cj and operand row col share
                    // at least one column index, found by merging the two sorted column lists.
                    int j = 0;
                    while (j < mmnnz)
                    {
                        int j1 = j; int cj = Msubi[j]; ++j;
                        while (j < mmnnz && Msubi[j] == cj) ++j;
                        int j2 = j;

                        // find pointers to sparsitypattert elements of the current row that have elements in this dimension
                        int k = 0;
                        while (k < operelm)
                        {
                            int k1 = k;
                            long col = I64[osp + k] / opershp1; ++k;
                            while (k < operelm && I64[osp + k] / opershp1 == col) ++k;
                            int k2 = k;
                            int nnz_row = 0;

                            // intersect the sorted lists j1:j2 and k1:k2
                            int i_m = k1, j_m = j1;
                            while (j_m < j2 && i_m < k2)
                            {
                                // I64[osp + i_m] % opershp1 is the operand element's second index;
                                // the smaller side advances, and equal indices contribute that
                                // operand element's nonzeros.
                                if (Msubj[j_m] < I64[osp + i_m] % opershp1)
                                    j_m += 1;
                                else if (Msubj[j_m] > I64[osp + i_m] % opershp1)
                                    i_m += 1;
                                else
                                {
                                    nnz_row += 1;
                                    // i_m is the operand's sparse element position, which is also
                                    // its pointer slot.
                                    int ci_lb = I32[optr + i_m], ci_ub = I32[optr + i_m + 1], rowsp = ci_ub - ci_lb;
                                    nnz += rowsp;
                                    ncodes += ocodes > 0 ? (I32[codeptr + ci_ub] - I32[codeptr + ci_lb]) + rowsp * 2 : 0;
                                    i_m += 1; j_m += 1;
                                }
                            }
                            if (nnz_row > 0)
                                ++elm;
                        }
                    }
                }
            }

            /// allocate output
            bool hassp_;
            bool computesp;
            int newelm;
            {
                // The result is sparse only when some of the Mdim0*opershp0 positions are missing,
                // e.g. Mdim0 = 2, opershp0 = 4 and elm = 4 give a sparse result while elm = 8
                // gives a dense one; with M and the operand both dense it is never sparse.
                hassp_ = elm < opershp0 * Mdim0;
                newelm = elm;
                computesp = hassp_;

                // Reserves a 2-D result with exactly the counts from the first pass; the second
                // pass must reproduce them, which the triplet branches check at the end.
                rs.Alloc_expr(2, newelm, nnz, hassp_, ncodes);
            }

            // rs_sp is a placeholder when the result is dense; every sparsity write is guarded by
            // computesp, which equals hassp_.
            int rs_ncodeatom = rs.Ncodeatom, rs_shape = rs.Shape_base, rs_ptr = rs.Ptr_base, rs_sp = hassp_ ? rs.Sp_base : -9999, rs_idxs = rs.Nidxs_base, rs_cof = rs.Cof_base,
                rs_codeptr = rs.Codeptr_base, rs_code = rs.Code_base, rs_cconst = rs.Cconst_base;
            int[] rs_I32 = rs.I32;
            long[] rs_I64 = rs.I64;
            double[] rs_F64 = rs.F64;

            // The output shape is Mdim0 by the operand's first dimension, matching Computeshape.
            rs_I32[rs_shape] = Mdim0; rs_I32[rs_shape + 1] = opershp0;
            rs_I32[rs_ptr] = 0;
            if (rs_ncodeatom > 0)
                rs_I32[rs_codeptr] = 0;


            /// Second pass:

            if (Msubi == null || Msubj == null)
            {
                // entire matrix is full
                if (!opersp)
                {
                    // r counts output nonzeros and m output elements; output element m =
                    // i*opershp0 + k collects operand element (k,l) scaled by M[i,l] for each l.
                    int r = 0, m = 0;

                    /// First write sparsity pattern
                    for (int i = 0; i < Mdim0; ++i)
                    {
                        // Walking k and l visits the operand's nonzeros in storage order, so the
                        // whole index block can be copied at once for each M row and lines up with
                        // the coefficients written below.
                        Tools.Arraycopy(I64, idxs, rs_I64, rs_idxs + r, opernnz);

                        int j = 0;
                        for (int k = 0; k < opershp0; ++k)
                        {
                            for (int l = 0; l < Mdim1; ++l)
                            {
                                for (int m0 = I32[optr + j], m1 = I32[optr + j + 1]; m0 < m1; ++m0)
                                {
                                    // Mval[i * Mdim1 + l] is M[i,l] in row-major order.
                                    rs_F64[rs_cof + r] = Mval[i * Mdim1 + l] * F64[cof + m0];
                                    r += 1;
                                }
                                j += 1;
                            }
                            rs_I32[rs_ptr + m + 1] = r;
                            m += 1;
                        }
                    }

                    // Now fill out expression
                    if (rs_ncodeatom > 0)
                    {
                        // q0 counts code atoms and qq output nonzeros; the loops repeat the
                        // traversal above so the code atoms line up with the coefficients.
                        int q0 = 0, qq = 0;
                        for (int i = 0; i < Mdim0; ++i)
                        {
                            int jj = 0;
                            for (int k = 0; k < opershp0; ++k)
                            {
                                for (int l = 0; l < Mdim1; ++l)
                                {
                                    for (int j = I32[optr + jj]; j < I32[optr + jj + 1]; ++j)
                                    {
                                        for (int mc = I32[codeptr + j], m1 = I32[codeptr + j + 1]; mc < m1; ++mc)
                                        {
                                            rs_I32[rs_code + q0] = I32[code + mc];
                                            rs_F64[rs_cconst + q0] = F64[cconst + mc];
                                            ++q0;
                                        }

                                        // multiplication (skip entire column)
                                        rs_I32[rs_code + q0] = 2;
                                        rs_F64[rs_cconst + q0] = Mval[i * Mdim1 + l];
                                        ++q0;
                                        rs_I32[rs_code + q0] = 5;
                                        ++q0;

                                        // Entry qq+1 marks where nonzero qq's code ends, including
                                        // its two appended atoms.
                                        rs_I32[rs_codeptr + qq + 1] = q0;
                                        ++qq;
                                    }
                                    ++jj;
                                }
                            }
                        }
                        // q0,qq at end of allocated memeory
                    }
                }
                else
                {
                    int r = 0, m = 0;

                    /// First write sparsity pattern
                    for (int i = 0; i < Mdim0; ++i)
                    {
                        // Each M row again receives every operand nonzero in the operand's storage
                        // order, so the indices are copied in one block.
                        Tools.Arraycopy(I64, idxs, rs_I64, rs_idxs + r, opernnz);

                        int j = 0;
                        while (j < operelm)
                        {
                            // Elements are grouped by first index col; within a group, row = index
                            // % opershp1 is the second index, which selects M[i,row].
                            long col = I64[osp + j] / opershp1; ++j;
                            int j1 = j - 1;
                            while (j < operelm && I64[osp + j] / opershp1 == col) ++j;
                            int j2 = j;

                            for (int k = j1; k < j2; ++k)
                            {
                                long row = I64[osp + k] % opershp1;

                                for (int l0 = I32[optr + k], l1 = I32[optr + k + 1]; l0 < l1; ++l0)
                                {
                                    rs_F64[rs_cof + r] = Mval[(int)(i * Mdim1 + row)] * F64[cof + l0];
                                    r += 1;
                                }
                            }
                            if (computesp)
                                rs_I64[rs_sp + m] = i * opershp0 + col;
                            m += 1;
                            // ptr is written after m advances, so slot m holds the end of the
                            // element just filled.
                            rs_I32[rs_ptr + m] = r;
                        }
                    }

                    // Now fill out expression
                    if (rs_ncodeatom > 0)
                    {
                        // Repeats the same grouped traversal so the code atoms follow the
                        // coefficient order written above.
                        int q0 = 0, qq = 0;
                        for (int i = 0; i < Mdim0; ++i)
                        {
                            int j = 0;
                            while (j < operelm)
                            {
                                long col = I64[osp + j] / opershp1; ++j;
                                int j1 = j - 1;
                                while (j < operelm && I64[osp + j] / opershp1 == col) ++j;
                                int j2 = j;

                                for (int k = j1; k < j2; ++k)
                                {
                                    long row = I64[osp + k] % opershp1;

                                    for (int l = I32[optr + k]; l < I32[optr + k + 1]; ++l)
                                    {
                                        for (int mc = I32[codeptr + l], m1 = I32[codeptr + l + 1]; mc < m1; ++mc)
                                        {
                                            rs_I32[rs_code + q0] = I32[code + mc];
                                            rs_F64[rs_cconst + q0] = F64[cconst + mc];
                                            ++q0;
                                        }

                                        // multiplication (skip entire element)
                                        rs_I32[rs_code + q0] = 2;
                                        rs_F64[rs_cconst + q0] = Mval[(int)(i * Mdim1 + row)];
                                        ++q0;
                                        rs_I32[rs_code + q0] = 5;
                                        ++q0;
                                        rs_I32[rs_codeptr + qq + 1] = q0;
                                        ++qq;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (!opersp)
                {
                    // Indices, coefficients and code are written in a single pass here; c counts
                    // code atoms.
                    int r = 0, m = 0, c = 0;

                    /// First pass: Fill out sparsity pattern
                    int j = 0;
                    while (j < mmnnz)
                    {
                        int j1 = j; int cj = Msubi[j]; ++j;
                        while (j < mmnnz && Msubi[j] == cj) ++j;
                        int j2 = j;

                        for (int k = 0; k < opershp0; ++k)
                        {
                            for (int l = j1; l < j2; ++l)
                            {
                                // Operand element (k, Msubj[l]) in the row-major dense layout; its
                                // nonzeros are scaled by the M value Mval[l].
                                int jj = k * opershp1 + Msubj[l];
                                for (int p0 = I32[optr + jj], p1 = I32[optr + jj + 1]; p0 < p1; ++p0)
                                {
                                    rs_I64[rs_idxs + r] = I64[idxs + p0];
                                    rs_F64[rs_cof + r] = F64[cof + p0] * Mval[l];
                                    if (rs_ncodeatom > 0)
                                    {
                                        for (int q0 = I32[codeptr + p0], q1 = I32[codeptr + p0 + 1]; q0 < q1; ++q0)
                                        {
                                            rs_I32[rs_code + c] = I32[code + q0];
                                            rs_F64[rs_cconst + c] = F64[cconst + q0];
                                            ++c;
                                        }

                                        rs_I32[rs_code + c] = 2;  // multiply with constant (The M scalar value)
                                        rs_F64[rs_cconst + c] = Mval[l];
                                        ++c;

                                        rs_I32[rs_code + c] = 5;   // elementwise multiplication
                                        ++c;

                                        // codeptr is indexed by output nonzero r, so entry r+1
                                        // closes this nonzero's code.
                                        rs_I32[rs_codeptr + r + 1] = c;
                                    }
                                    ++r;
                                }
                            }

                            rs_I32[rs_ptr + m + 1] = r;
                            if (computesp)
                                rs_I64[rs_sp + m] = cj * opershp0 + k;
                            m += 1;
                        }
                    }

                    // These checks compare the second pass with the counts used for allocation; a
                    // mismatch throws UnexpectedError.
                    if (r != nnz)
                        throw new UnexpectedError("Error in evaluation: Incorrect number of nonzeros");
                    if (m != elm)
                        throw new UnexpectedError("Error in evaluation: Incorrect number of elements");
                    // With no operand code c stays 0, which matches an allocation of 0 atoms.
                    if (c != rs_ncodeatom)
                        throw new UnexpectedError("Error in evaluation: Incorrect number of code elements");
                }
                else
                {
                    int r = 0, m = 0, c = 0;

                    {
                        int j = 0;
                        while (j < mmnnz)
                        {
                            int j1 = j; int cj = Msubi[j]; ++j;
                            while (j < mmnnz && Msubi[j] == cj) ++j;
                            int j2 = j;

                            int k = 0;
                            while (k < operelm)
                            {
                                int k1 = k;
                                long col = I64[osp + k] / opershp1; ++k;
                                while (k < operelm && I64[osp + k] / opershp1 == col) ++k;
                                int k2 = k;

                                // intersect the sorted lists j1:j2 and k1:k2

                                int nnz_row = 0;
                                int i_m = k1, j_m = j1;
                                while (j_m < j2 && i_m < k2)
                                {
                                    if (Msubj[j_m] < I64[osp + i_m] % opershp1)
                                        j_m += 1;
                                    else if (Msubj[j_m] > I64[osp + i_m] % opershp1)
                                        i_m += 1;
                                    else
                                    {
                                        nnz_row += 1;
                                        // A matching pair copies the nonzeros of operand element
                                        // i_m, scaled by the M value at triplet j_m.
                                        for (int p0 = I32[optr + i_m], p1 = I32[optr + i_m + 1]; p0 < p1; ++p0)
                                        {
                                            rs_I64[rs_idxs + r] = I64[idxs + p0];
                                            rs_F64[rs_cof + r] = F64[cof + p0] * Mval[j_m];
                                            if (rs_ncodeatom > 0)
                                            {
                                                for (int q0 = I32[codeptr + p0], q1 = I32[codeptr + p0 + 1]; q0 < q1; ++q0)
                                                {
                                                    rs_I32[rs_code + c] = I32[code + q0];
                                                    rs_F64[rs_cconst + c] = F64[cconst + q0];
                                                    ++c;
                                                }

                                                rs_I32[rs_code + c] = 2;  // multiply with constant (The M scalar value)
                                                rs_F64[rs_cconst + c] = Mval[j_m];
                                                ++c;

                                                rs_I32[rs_code + c] = 5;   // elementwise multiplication
                                                ++c;

                                                rs_I32[rs_codeptr + r + 1] = c;
                                            }
                                            ++r;
                                        }
                                        i_m += 1; j_m += 1;
                                    }
                                }
                                // Elements with no matching column are skipped entirely, as in the
                                // first pass, which counted elm only when nnz_row > 0.
                                if (nnz_row > 0)
                                {
                                    rs_I32[rs_ptr + m + 1] = r;
                                    if (computesp)
                                        rs_I64[rs_sp + m] = cj * opershp0 + col;

                                    m += 1;
                                }
                            }
                        }
                    }

                    if (r != nnz)
                        throw new UnexpectedError("Error in evaluation: Incorrect number of nonzeros");
                    if (m != elm)
                        throw new UnexpectedError("Error in evaluation: Incorrect number of elements");
                    // This check is guarded, so it applies only when the operand carries code.
                    if (rs_ncodeatom > 0 && c != rs_ncodeatom)
                        throw new UnexpectedError("Error in evaluation: Incorrect number of code elements");
                }
            }
            return;
        }

        /// <summary>
        /// Requires a 2-D operand whose second dimension equals M's column count, and returns {d0,
        /// ds[0]}; e.g. M 3x4 with operand 5x4 gives 3x5, while an operand 5x3 throws
        /// DimensionError.
        /// </summary>
        private static int[] Computeshape(int d0, int d1, int[] ds)
        {
            if (ds.Length != 2)
                throw new DimensionError("Mismatching dimensions");
            if (d1 != ds[1])
                throw new DimensionError("Mismatching dimensions");

            return new int[] { d0, ds[0] };
        }

        /// <summary>
        /// Checks operand rank and dimensions, data lengths and, for triplets, subscript ranges and
        /// order; it returns 1 so it can be called inside a constructor's argument list.
        /// </summary>
        private static int Validate(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr)
        {
            if (expr.GetND() != 2)
                throw new DimensionError("Invalid operand dimensions");
            int opershp0 = expr.GetDim(0), opershp1 = expr.GetDim(1);
            if (mdim0 < 0 || mdim1 < 0)
                throw new DimensionError("Invalid operand dimensions");
            if (mdim1 != opershp1)
                throw new DimensionError("Mismatching operand dimensions");

            if (msubi != null && msubj != null)
            {
                if (msubi.Length != msubj.Length || msubi.Length != mval.Length)
                    throw new LengthError("Invalid matrix data");
            }
            else
            {
                // The dense form needs exactly mdim0*mdim1 values, e.g. 6 for a 2x3 matrix.
                if (mval.Length != (mdim0 * mdim1))
                    throw new LengthError("Invalid matrix data");
            }
            int nnz = mval.Length;

            bool xout = false;
            bool sort = false;

            if (msubi != null && msubj != null)
            {
                for (int i = 0; i < nnz; ++i)
                {
                    xout = xout || (msubi[i] < 0 || msubi[i] >= mdim0 || msubj[i] < 0 || msubj[i] >= mdim1);
                }
                // Order is checked only when all subscripts are in range; equal rows with equal
                // columns count as unsorted, so duplicate positions are rejected, e.g. (0,2)
                // followed by (0,1), or (0,1) twice.
                if (!xout)
                {
                    for (int i = 0; i < nnz - 1; ++i)
                    {
                        sort = sort || msubi[i] > msubi[i + 1] || msubi[i] == msubi[i + 1] && msubj[i] >= msubj[i + 1];
                    }
                }
            }
            if (xout)
                throw new LengthError("Invalid matrix data");
            if (sort)
                throw new LengthError("Unsorted matrix data");

            return 1;
        }

        public override string ToString()
        {
            return new evnerel.fusion.Utils.StringBuffer().A("ExprCrossDot(M(").A(Mdim0).A(",").A(Mdim1).A("),").A(Expr.ToString()).A(")").ToString();
        }
    }
}
