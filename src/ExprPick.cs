/*
 * Selects listed positions of an expression and returns them as a one-dimensional expression with
 * one element per position. The constructors turn positions, given either as coordinate rows or as
 * linear indices, into row-major linear indices and reject any outside the shape. Eval evaluates
 * the child onto ws. It then copies each picked element's entries, and their code atoms when
 * present, into a dense result on rs in the listed order. A repeated position is copied again.
 */
namespace evnerel
{
    namespace fusion
    {
        public class ExprPick : BaseExpression
        {
            /// <summary>
            /// Row-major linear indices of the picked positions, one per result element.
            /// </summary>
            private long[] Idxs;
            private Expression Expr;
            /// <summary>
            /// Each row of idxs is one position, with one column per dimension of expr.
            /// </summary>
            public ExprPick(Expression expr, int[,] idxs) : base(expr.GetModel(), new int[] { idxs.GetLength(0) })
            {
                int[] shape = expr.GetShape();
                int nd = shape.Length;

                Expr = expr;
                Idxs = new long[idxs.GetLength(0)];

                long[] _Idxs = Idxs;

                if (idxs.GetLength(1) != nd)
                    throw new DimensionError("Mismatching shape and index dimensions");

                {
                    bool bounderr = false;
                    for (int i = 0, _i_ub = idxs.GetLength(0); i < _i_ub; ++i)
                        for (int j = 0, _j_ub = nd; j < _j_ub; ++j)
                            if (idxs[i, j] < 0 || idxs[i, j] >= shape[j]) bounderr = true;
                    if (bounderr) throw new IndexError("Pick index out of bounds");
                }

                {
                    // Row-major strides: the last dimension has stride 1 and each earlier one is
                    // the product of the later extents. Shape [3,4] gives strides [4,1], so row
                    // (2,1) becomes 2*4+1 = 9.
                    long[] ishape = new long[nd];
                    ishape[nd - 1] = 1;
                    for (int i = 1, _i_ub = nd; i < _i_ub; ++i)
                        ishape[nd - i - 1] = ishape[nd - i] * shape[nd - i];

                    for (int i = 0, _i_ub = idxs.GetLength(0); i < _i_ub; ++i)
                    {
                        long tmpidx = 0L;
                        for (int j = 0, _j_ub = nd; j < _j_ub; ++j)
                            tmpidx += ishape[j] * idxs[i, j];
                        _Idxs[i] = tmpidx;
                    }
                }
            }

            public ExprPick(Expression expr, long[] idxs) : base(expr.GetModel(), new int[] { idxs.Length })
            {
                Expr = expr;
                long size = Set.Size(expr.GetShape());

                {
                    bool bounderr = false;
                    for (int i = 0, _i_ub = idxs.Length; i < _i_ub; ++i)
                        if (idxs[i] < 0 || idxs[i] >= size) bounderr = true;
                    if (bounderr) throw new IndexError("Pick index out of bounds");
                }

                Idxs = evnerel.fusion.Utils.Tools.Arraycopy(idxs);

            }

            public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
            {
                // The child is evaluated with rs and ws swapped so its result is pushed onto ws,
                // then popped for reading.
                Expr.Recursive_eval(ws, rs, xs, cache_eval);
                ws.Pop_expr();
                int ws_nelem = ws.Nelem;
                int ws_ncodeatom = ws.Ncodeatom;
                bool ws_hassp = ws.Hassp;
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

                long[] _Idxs = Idxs;

                // Dense input: the element number equals the linear index, so each pick reads that
                // element's ptr range directly.
                if (!ws_hassp)
                {
                    int nd_r = 1, nelem_r = _Idxs.Length;
                    int nnz_r = 0;
                    int ncodeatom_r = 0;

                    for (int i = 0, _i_ub = _Idxs.Length; i < _i_ub; ++i)
                    {
                        // Sizes are counted first so Alloc_expr gets exact entry and atom counts.
                        // An element's atom count is the codeptr at its end entry minus the
                        // codeptr at its first entry.
                        nnz_r += ws_i32[ws_ptr_base + ((int)(_Idxs[i])) + 1] - ws_i32[ws_ptr_base + ((int)(_Idxs[i]))];
                        if (ws_ncodeatom > 0)
                            ncodeatom_r += ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + ((int)(_Idxs[i])) + 1]] - ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + ((int)(_Idxs[i]))]];
                    }

                    rs.Alloc_expr(nd_r, nelem_r, nnz_r, false, ncodeatom_r);

                    int nidxs_base_r = rs.Nidxs_base;
                    int cof_base_r = rs.Cof_base;
                    int ptr_base_r = rs.Ptr_base;
                    int shape_base_r = rs.Shape_base;
                    int code_base_r = rs.Code_base;
                    int codeptr_base_r = rs.Codeptr_base;
                    int cconst_base_r = rs.Cconst_base;
                    int[] ps_i32_r = rs.I32;
                    long[] ps_i64_r = rs.I64;
                    double[] ps_f64_r = rs.F64;

                    ps_i32_r[shape_base_r + 0] = _Idxs.Length;
                    {
                        int i = 0;
                        int k = 0;

                        ps_i32_r[ptr_base_r + 0] = 0;
                        if (ncodeatom_r > 0) ps_i32_r[codeptr_base_r + 0] = 0;

                        for (int j = 0, _j_ub = _Idxs.Length; j < _j_ub; ++j)
                        {
                            for (int l = ws_i32[ws_ptr_base + ((int)(_Idxs[j]))], _l_ub = ws_i32[ws_ptr_base + ((int)(_Idxs[j])) + 1]; l < _l_ub; ++l)
                            {
                                ps_i64_r[nidxs_base_r + k] = ws_i64[ws_nidxs_base + l];
                                ps_f64_r[cof_base_r + k] = ws_f64[ws_cof_base + l];

                                if (ncodeatom_r > 0)
                                {
                                    for (int m = ws_i32[ws_codeptr_base + l], _m_ub = ws_i32[ws_codeptr_base + l + 1]; m < _m_ub; ++m)
                                    {
                                        ps_i32_r[code_base_r + i] = ws_i32[ws_code_base + m];
                                        ps_f64_r[cconst_base_r + i] = ws_f64[ws_cconst_base + m];
                                        ++i;
                                    }
                                    // codeptr for the new entry closes after the atoms just
                                    // copied.
                                    ps_i32_r[codeptr_base_r + k + 1] = i;
                                }
                                ++k;
                            }
                            // The element for pick j closes at the running entry count.
                            ps_i32_r[ptr_base_r + j + 1] = k;
                        }
                    }
                }
                else
                {
                    // Sparse input: elements are located by their stored positions in the sparsity
                    // list.
                    int nd_r = 1, nelem_r = _Idxs.Length;
                    int nnz_r = 0;
                    int ncodeatom_r = 0;
                    long[] idxs = Idxs;
                    int perm = xs.Alloci32(idxs.Length); int[] xs_i32 = xs.I32;
                    for (int i = 0, _i_ub = idxs.Length; i < _i_ub; ++i)
                    {
                        // Binary search for the first stored position ≥ the pick; this requires
                        // the list to be ascending. With sparsity [1,4,7], pick 4 ends at l0 = 1,
                        // and pick 5 ends at l0 = 2, where 7 ≠ 5 marks the pick as absent.
                        int l0 = 0, lx = ws_nelem;
                        while (l0 < lx)
                        {
                            int k = (l0 + lx) / 2;
                            if (ws_i64[ws_sp_base + k] >= idxs[i]) lx = k; else l0 = k + 1;
                        }

                        if (l0 < ws_nelem && ws_i64[ws_sp_base + l0] == idxs[i])
                        {
                            xs_i32[perm + i] = l0;
                            nnz_r += ws_i32[ws_ptr_base + l0 + 1] - ws_i32[ws_ptr_base + l0];
                            if (ws_ncodeatom > 0)
                                ncodeatom_r += ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + l0 + 1]] - ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + l0]];
                        }
                        else
                        {
                            // -1 marks a pick with no stored element; it becomes an empty element
                            // in the result.
                            xs_i32[perm + i] = -1;
                        }
                    }

                    // The result is always dense, with one element per pick, whether or not the
                    // input stored sparsity.
                    rs.Alloc_expr(nd_r, nelem_r, nnz_r, false, ncodeatom_r);

                    int nidxs_base_r = rs.Nidxs_base;
                    int cof_base_r = rs.Cof_base;
                    int ptr_base_r = rs.Ptr_base;
                    int shape_base_r = rs.Shape_base;
                    int code_base_r = rs.Code_base;
                    int codeptr_base_r = rs.Codeptr_base;
                    int cconst_base_r = rs.Cconst_base;
                    int[] ps_i32_r = rs.I32;
                    long[] ps_i64_r = rs.I64;
                    double[] ps_f64_r = rs.F64;
                    ps_i32_r[shape_base_r + 0] = _Idxs.Length;
                    ps_i32_r[ptr_base_r + 0] = 0;
                    if (ncodeatom_r > 0) ps_i32_r[codeptr_base_r + 0] = 0;

                    {
                        int i = 0;
                        int k = 0;

                        for (int j = 0, _j_ub = _Idxs.Length; j < _j_ub; ++j)
                        {
                            // Absent picks write no entries, but their element is still closed
                            // below.
                            if (xs_i32[perm + j] >= 0)
                            {
                                int l = xs_i32[perm + j];
                                for (int m = ws_i32[ws_ptr_base + l], _m_ub = ws_i32[ws_ptr_base + l + 1]; m < _m_ub; ++m)
                                {
                                    ps_i64_r[nidxs_base_r + k] = ws_i64[ws_nidxs_base + m];
                                    ps_f64_r[cof_base_r + k] = ws_f64[ws_cof_base + m];

                                    if (ncodeatom_r > 0)
                                    {
                                        for (int n = ws_i32[ws_codeptr_base + m], _n_ub = ws_i32[ws_codeptr_base + m + 1]; n < _n_ub; ++n)
                                        {
                                            ps_i32_r[code_base_r + i] = ws_i32[ws_code_base + n];
                                            ps_f64_r[cconst_base_r + i] = ws_f64[ws_cconst_base + n];
                                            ++i;
                                        }
                                        ps_i32_r[codeptr_base_r + k + 1] = i;
                                    }
                                    ++k;
                                }
                            }

                            ps_i32_r[ptr_base_r + j + 1] = k;
                        }
                    }
                }
            }
            public override string ToString(){return "ExprPick()";}
        }
    }
}
