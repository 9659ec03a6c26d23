/*
 * Multiplies a scalar operand expression by a constant sparse matrix given as triplets, producing
 * a sparse Mdim0 by Mdim1 result with one element per triplet. Validate checks the triplets at
 * construction. Eval evaluates the operand onto ws, requires it to be zero-dimensional, and writes
 * onto rs one copy of all operand nonzeros per triplet, scaled by that triplet's value. When the
 * operand has code atoms, each copied nonzero also gets its code followed by two appended atoms.
 */
namespace evnerel.fusion
{
    sealed public class ExprScalarMul : BaseExpression
    {
        private Expression Expr;
        private double[] Mval;
        private int[] Msubj;
        private int[] Msubi;
        private int Mdim1;
        private int Mdim0;

        /// <summary>
        /// Performs no checks; the public constructor passes Validate's result, so validation runs
        /// before this constructor's body.
        /// </summary>
        protected internal ExprScalarMul(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr, int validated)
            : base(expr.GetModel(), new int[] { mdim0, mdim1 })
        {
            Mdim0 = mdim0; Mdim1 = mdim1;
            Msubi = msubi; Msubj = msubj; Mval = mval;
            Expr = expr;
        }
        public ExprScalarMul(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr)
            : this(mdim0, mdim1, msubi, msubj, mval, expr, Validate(mdim0, mdim1, msubi, msubj, mval, expr))
        { }

        override public void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
        {
            Expr.Recursive_eval(ws, rs, xs, cache_eval);
            ws.Pop_expr();

            int nd = ws.Nd;
            int nelem = ws.Nelem;
            int nnz = ws.Nnz;
            bool hassp = ws.Hassp;
            int ncodeatom = ws.Ncodeatom;
            int ptr = ws.Ptr_base;
            int sp = ws.Sp_base;
            int idxs = ws.Nidxs_base;
            int cof = ws.Cof_base;
            int code = ws.Code_base;
            int codeptr = ws.Codeptr_base;
            int cconst = ws.Cconst_base;
            int[] I32 = ws.I32;
            long[] I64 = ws.I64;
            double[] F64 = ws.F64;
            int mmak_nm = Mval.Length;

            // A non-scalar operand is rejected here as well as at construction.
            if (nd != 0)
                throw new DimensionError("Invalid expression shape");

            // An operand with no element yields an empty sparse result that still carries the
            // Mdim0 by Mdim1 shape.
            if (nelem == 0)
            {
                rs.Alloc_expr(2, 0, 0, true);
                rs.I32[rs.Shape_base] = Mdim0;
                rs.I32[rs.Shape_base + 1] = Mdim1;
                return;
            }

            // Each triplet repeats all operand code plus two atoms per nonzero, e.g. 3 triplets,
            // nnz 2 and 4 code atoms give 3*(4 + 2*2) = 24; without code the count is 0.
            int n_repl = mmak_nm * (ncodeatom + (ncodeatom > 0 ? 2 * nnz : 0));
            // The result is always sparse, with one element per triplet and mmak_nm*nnz nonzeros.
            rs.Alloc_expr(2, mmak_nm, mmak_nm * nnz, true, n_repl);

            int ptr_b = rs.Ptr_base, idxs_b = rs.Nidxs_base, sp_b = rs.Sp_base,
                cof_b = rs.Cof_base, shape_b = rs.Shape_base, code_b = rs.Code_base,
                codeptr_b = rs.Codeptr_base, cconst_b = rs.Cconst_base;
            int[] I32_ = rs.I32;
            long[] I64_ = rs.I64;
            double[] F64_ = rs.F64;
            int p = 0, q = 0;

            I32_[shape_b] = Mdim0; I32_[shape_b + 1] = Mdim1;
            I32_[ptr_b] = 0;


            if (ncodeatom > 0)
            {
                I32_[codeptr_b] = 0;

                for (int i = 0; i < mmak_nm; ++i)
                {
                    // Replicate all operand elements
                    for (int j = 0; j < nnz; ++j)
                    {
                        // Variable indices are copied unchanged; only the coefficients are scaled
                        // by Mval[i].
                        I64_[idxs_b + q] = I64[idxs + j];
                        F64_[cof_b + q] = F64[cof + j] * Mval[i];

                        for (int k = I32[codeptr + j], upto = I32[codeptr + j + 1]; k < upto; ++k)
                        {
                            I32_[code_b + p] = I32[code + k];
                            F64_[cconst_b + p] = F64[cconst + k];
                            ++p;
                        }

                        // Append a constatnt mul.
                        I32_[code_b + p] = 2;
                        F64_[cconst_b + p] = Mval[i];
                        p += 1;

                        // append the elementwise MUL.
                        I32_[code_b + p] = 5;
                        p += 1;
                        I32_[codeptr_b + q + 1] = p;

                        q += 1;
                    }

                    // Linear position of triplet i; the long cast keeps Msubi[i]*Mdim1 from
                    // overflowing int, and the validated triplet order makes these positions
                    // strictly increasing.
                    I64_[sp_b + i] = (long)Msubi[i] * Mdim1 + Msubj[i];
                    // Slot i+1 closes element i's block of nnz copied nonzeros.
                    I32_[ptr_b + i + 1] = q;
                }
            }
            else
            {
                for (int i = 0; i < mmak_nm; ++i)
                {
                    // Replicate all operand elements
                    for (int j = 0; j < nnz; ++j)
                    {
                        I64_[idxs_b + q] = I64[idxs + j];
                        F64_[cof_b + q] = F64[cof + j] * Mval[i];

                        q += 1;
                    }

                    I64_[sp_b + i] = (long)Msubi[i] * Mdim1 + Msubj[i];
                    I32_[ptr_b + i + 1] = q;
                }
            }
        }

        /// <summary>
        /// Triplets are required; subscripts must be in range and ordered by row then strictly by
        /// column, so duplicates are rejected, e.g. (1,0) before (0,3) fails. Range errors are
        /// reported ahead of order errors, and the result is 1 so the check can run in the
        /// constructor's this(...) arguments.
        /// </summary>
        private static int Validate(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr)
        {
            if (expr.GetND() != 0)
                throw new DimensionError("Invalid operand dimensions");
            if (mdim0 < 0 || mdim1 < 0)
                throw new DimensionError("Invalid operand dimensions");

            if (msubi.Length != msubj.Length || msubi.Length != mval.Length)
                throw new LengthError("Invalid matrix data");


            int nnz = msubi.Length;
            bool xout = false; ;
            for (int i = 0; i < nnz; ++i)
            {
                if (msubi[i] < 0 || msubi[i] >= mdim0 || msubj[i] < 0 || msubj[i] >= mdim1)
                    xout = true;
            }


            bool sort = false;
            for (int i = 0; i < nnz - 1; ++i)
            {
                if (msubi[i] > msubi[i + 1] || (msubi[i] == msubi[i + 1] && msubj[i] >= msubj[i + 1]))
                    sort = true;
            }

            if (xout)
                throw new LengthError("Invalid matrix data");
            if (sort)
                throw new LengthError("Unsorted matrix data");

            return 1;
        }

        public override string ToString()
        {
            return new evnerel.fusion.Utils.StringBuffer().A("ExprScalarMul(M,").A(Expr.ToString()).A(")").ToString();
        }
    }
}
