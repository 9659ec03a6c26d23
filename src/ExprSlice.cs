/*
 * Restricts an expression to the box First[j] ≤ coordinate < Last[j] in every dimension; the
 * result has shape Last-First. Eval evaluates the child onto ws and counts which input elements
 * fall in the box. It then allocates exact sizes on rs and copies those elements' entries and code
 * atoms in input order. Coordinates come from row-major strides of the input shape. For sparse
 * input, each kept element's position is re-expressed in the slice's own row-major layout.
 */
namespace evnerel
{
    namespace fusion
    {
        public sealed class ExprSlice : BaseExpression
        {
            /// <summary>
            /// Exclusive upper bound per dimension; First is the inclusive lower bound.
            /// </summary>
            private int[] Last;
            private int[] First;
            private Expression Expr;
            public ExprSlice(Expression expr, int[] first, int[] last) : base(expr.GetModel(), MakeShape(expr.GetShape(), first, last))
            {
                Expr = expr; First = first; Last = last;
            }

            public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
            {
                // The child is evaluated with rs and ws swapped so its result is pushed onto ws,
                // then popped for reading.
                Expr.Recursive_eval(ws, rs, xs, cache_eval);

                ws.Pop_expr();
                int ws_nd = ws.Nd;
                int ws_nelem = ws.Nelem;
                int ws_ncodeatom = ws.Ncodeatom;
                bool ws_hassp = ws.Hassp;
                int ws_shape_base = ws.Shape_base;
                int ws_ptr_base = ws.Ptr_base;
                int ws_sp_base = ws.Sp_base;
                int ws_nidxs_base = ws.Nidxs_base;
                int ws_cof_base = ws.Cof_base;
                int ws_code_base = ws.Code_base;
                int ws_codeptr_base = ws.Codeptr_base;
                int ws_cconst_base = ws.Cconst_base;

                int[] ws_i32 = ws.I32;
                long[] ws_i64 = ws.I64;
                double[] ws_f64 = ws.F64;

                // Input strides: coordinate j of linear position p is (p / sshape[j]) % shape[j].
                // For shape [3,4] the strides are [4,1], so p = 7 gives (1,3).
                long[] sshape = new long[ws_nd];
                sshape[ws_nd - 1] = 1;
                for (int i = 1, _i_ub = ws_nd; i < _i_ub; ++i)
                    sshape[ws_nd - i - 1] = sshape[ws_nd - i] * ws_i32[ws_shape_base + ws_nd - i];

                int nelem_r = 0, nnz_r = 0, ncodeatom_r = 0;
                // Sparse input: membership is decided from each element's stored position, and
                // each kept element adds one result element.
                if (ws_hassp)
                {
                    for (int i = 0, _i_ub = ws_nelem; i < _i_ub; ++i)
                    {
                        bool vm = true;
                        for (int j = 0, _j_ub = ws_nd; j < _j_ub; ++j)
                        {
                            long index = (ws_i64[ws_sp_base + i] / sshape[j]) % ws_i32[ws_shape_base + j];
                            vm = vm && index >= First[j] && index < Last[j];
                        }

                        if (vm)
                        {
                            nnz_r += ws_i32[ws_ptr_base + i + 1] - ws_i32[ws_ptr_base + i];
                            if (ws_ncodeatom > 0)  ncodeatom_r += ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + i + 1]] - ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + i]];

                            ++nelem_r;
                        }
                    }
                }
                else
                {
                    // Dense input: the result has one element per box position, including empty
                    // ones; only the entry and atom counts depend on the data.
                    nelem_r = 1;
                    for (int i = 0, _i_ub = ws_nd; i < _i_ub; ++i)
                        nelem_r *= Last[i] - First[i];

                    for (int i = 0, _i_ub = ws_nelem; i < _i_ub; ++i)
                    {
                        bool vm = true;
                        for (int j = 0, _j_ub = ws_nd; j < _j_ub; ++j)
                        {
                            long index = (i / sshape[j]) % ws_i32[ws_shape_base + j];
                            vm = vm && index >= First[j] && index < Last[j];
                        }

                        if (vm)
                        {
                            nnz_r += ws_i32[ws_ptr_base + i + 1] - ws_i32[ws_ptr_base + i];
                            if (ws_ncodeatom > 0)  ncodeatom_r += ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + i + 1]] - ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + i]];
                        }
                    }
                }

                int[] shape_new = new int[ws_nd];
                for (int i = 0, _i_ub = ws_nd; i < _i_ub; ++i)
                    shape_new[i] = Last[i] - First[i];

                // The result carries sparsity only when some box positions have no element, which
                // only a sparse input can cause. A sparse input that covers the whole box gives a
                // dense result.
                bool spa = nelem_r < Set.Size(shape_new);
                rs.Alloc_expr(ws_nd, nelem_r, nnz_r, spa, ncodeatom_r);

                int shape_base_r = rs.Shape_base;
                int cof_base_r = rs.Cof_base;
                int nidxs_base_r = rs.Nidxs_base;
                // When no sparsity is stored, a temporary block of nelem_r longs is allocated so
                // the position writes in the sparse branch have a target; the block is popped at
                // the end.
                int sp_base_r = (spa) ? rs.Sp_base : rs.Alloci64(nelem_r);
                int ptr_base_r = rs.Ptr_base;
                int code_base_r = rs.Code_base;
                int codeptr_base_r = rs.Codeptr_base;
                int cconst_base_r = rs.Cconst_base;
                int[] ps_i32_r = rs.I32;
                long[] ps_i64_r = rs.I64;
                double[] ps_f64_r = rs.F64;

                for (int i = 0, _i_ub = ws_nd; i < _i_ub; ++i)
                    ps_i32_r[shape_base_r + i] = shape_new[i];


                ps_i32_r[ptr_base_r + 0] = 0; if (ncodeatom_r > 0) ps_i32_r[codeptr_base_r + 0] = 0;

                // Row-major strides of the slice shape, used to compute positions within the
                // slice.
                long[] rshape = new long[ws_nd];
                rshape[ws_nd - 1] = 1;
                for (int i = 1, _i_ub = ws_nd; i < _i_ub; ++i)
                    rshape[ws_nd - i - 1] = rshape[ws_nd - i] * shape_new[ws_nd - i];



                // i_nan counts entries written, i_e code atoms written and i_r result elements
                // written.
                int i_nan = 0, i_e = 0, i_r = 0;
                if (ws_hassp)
                {
                    int[] crds = new int[ws_nd];
                    for (int i = 0, _i_ub = ws_nelem; i < _i_ub; ++i)
                    {
                        bool vm = true;
                        for (int j = 0, _j_ub = ws_nd; j < _j_ub; ++j)
                        {
                            crds[j] = (int)((ws_i64[ws_sp_base + i] / sshape[j]) % ws_i32[ws_shape_base + j]);
                            vm = vm && crds[j] >= First[j] && crds[j] < Last[j];
                        }

                        if (vm)
                        {
                            for (int j = ws_i32[ws_ptr_base + i], _j_ub = ws_i32[ws_ptr_base + i + 1]; j < _j_ub; ++j)
                            {
                                ps_i64_r[nidxs_base_r + i_nan] = ws_i64[ws_nidxs_base + j];
                                ps_f64_r[cof_base_r + i_nan] = ws_f64[ws_cof_base + j];

                                if (ncodeatom_r > 0)
                                {
                                    for (int k = ws_i32[ws_codeptr_base + j], _k_ub = ws_i32[ws_codeptr_base + j + 1]; k < _k_ub; ++k)
                                    {
                                        ps_i32_r[code_base_r + i_e] = ws_i32[ws_code_base + k];
                                        ps_f64_r[cconst_base_r + i_e] = ws_f64[ws_cconst_base + k];
                                        ++i_e;
                                    }
                                    ps_i32_r[codeptr_base_r + i_nan + 1] = i_e;
                                }

                                ++i_nan;
                            }

                            // Position within the slice: offset coordinates times slice strides.
                            // With shape [3,4], First [1,1] and Last [3,3], the slice shape is
                            // [2,2] with strides [2,1], and input position 6 = (1,2) maps to (0,1)
                            // = 1. An ascending input sparsity gives an ascending result, since
                            // row-major order is kept inside the box.
                            long reduceidx = 0;
                            for (int j = 0, _j_ub = ws_nd; j < _j_ub; ++j)
                                reduceidx += rshape[j] * (crds[j] - First[j]);

                            ps_i64_r[sp_base_r + i_r] = reduceidx;
                            {
                                ps_i32_r[ptr_base_r + i_r + 1] = i_nan;
                                ++i_r;
                            }
                        }
                    }
                }
                else
                {
                    // Dense input is visited in row-major order, so kept elements land in the
                    // slice's row-major order and need no stored position.
                    for (int i = 0, _i_ub = ws_nelem; i < _i_ub; ++i)
                    {
                        bool vm = true;
                        for (int j = 0, _j_ub = ws_nd; j < _j_ub; ++j)
                        {
                            long index = (i / sshape[j]) % ws_i32[ws_shape_base + j];
                            vm = vm && index >= First[j] && index < Last[j];
                        }

                        if (vm)
                        {
                            for (int j = ws_i32[ws_ptr_base + i], _j_ub = ws_i32[ws_ptr_base + i + 1]; j < _j_ub; ++j)
                            {
                                ps_i64_r[nidxs_base_r + i_nan] = ws_i64[ws_nidxs_base + j];
                                ps_f64_r[cof_base_r + i_nan] = ws_f64[ws_cof_base + j];

                                if (ncodeatom_r > 0)
                                {
                                    for (int k = ws_i32[ws_codeptr_base + j], _k_ub = ws_i32[ws_codeptr_base + j + 1]; k < _k_ub; ++k)
                                    {
                                        ps_i32_r[code_base_r + i_e] = ws_i32[ws_code_base + k];
                                        ps_f64_r[cconst_base_r + i_e] = ws_f64[ws_cconst_base + k];
                                        ++i_e;
                                    }
                                    ps_i32_r[codeptr_base_r + i_nan + 1] = i_e;
                                }

                                ++i_nan;
                            }

                            {
                                ps_i32_r[ptr_base_r + i_r + 1] = i_nan;
                                ++i_r;
                            }
                        }
                    }
                }

                // Releases the temporary position block allocated when the result has no sparsity.
                if (!spa) rs.Popi64(nelem_r);
            }

            /// <summary>
            /// Requires one first and one last per dimension with 0 ≤ first ≤ last ≤ extent; equal
            /// bounds give an extent of 0.
            /// </summary>
            private static int[] MakeShape(int[] shape, int[] first, int[] last)
            {
                if (shape.Length != first.Length || shape.Length != last.Length)
                    throw new LengthError("Invalid or mismatching index lengths");

                for (int i = 0, _i_ub = shape.Length; i < _i_ub; ++i)
                    if (first[i] < 0 || last[i] < first[i] || last[i] > shape[i])
                        throw new IndexError("Slice is out of bounds");

                int[] res = new int[shape.Length];
                for (int i = 0, _i_ub = shape.Length; i < _i_ub; ++i)
                    res[i] = last[i] - first[i];
                return res;
            }



            public override string ToString()
            {
                evnerel.fusion.Utils.StringBuffer sb = new evnerel.fusion.Utils.StringBuffer().A("ExprSlice([").A(First[0]).A(":").A(Last[0]);
                for (int i = 1, _i_ub = First.Length; i < _i_ub; ++i)
                    sb.A(",").A(First[i]).A(":").A(Last[i]);
                sb.A("],").A(Expr.ToString()).A(")");
                return sb.ToString();
            }
        }
    }
}
