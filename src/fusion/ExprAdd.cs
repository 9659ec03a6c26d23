/*
 * Builds the weighted sum M1·E1 + M2·E2 of two expressions that have the same shape. The
 * constructor checks the declared shapes. Eval has both operands evaluate themselves onto the
 * write stack and pops them back, operand 2 first because it is on top. It then writes one new
 * expression onto the read stack, copying every nonzero of both operands and scaling each
 * coefficient by its operand's weight. Nonzeros are concatenated per element and never merged, so
 * an element may list the same index twice. Three layouts are handled: both operands dense, one
 * dense and one sparse, and both sparse, where sorted element indexes are merged.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
    /// <summary>
    /// <para>Implements the expression node representing the weighted expression </para>
    /// <para>\[ (w_1X_1 + w_2 X_2) \]  </para>
    /// </summary>
    public sealed class ExprAdd:
        BaseExpression
    {
        /// <summary>
        /// Weights for E2 and E1. Every coefficient copied from an operand is multiplied by that
        /// operand's weight. When the operand carries code, each copied program is followed by a
        /// push of the same weight and a multiply, so the program's value is scaled like the
        /// coefficient.
        /// </summary>
        private double M2,M1;
        /// <summary>
        /// The operand subexpressions. Eval evaluates E1 before E2, and that order decides which of
        /// them Eval pops first.
        /// </summary>
        private Expression E2,E1;

        /// <summary> Constructs a weighted expression node of the type </summary>
        public ExprAdd(Expression e1, Expression e2, double m1, double m2)
            : base(ModelFrom(e1,e2),e1.GetShape())
        {
            E1 = e1; E2 = e2;
            M1 = m1; M2 = m2;

            // Checks the declared shapes: both the number of dimensions and every extent must
            // agree. For example, 2x3 against 3x2 throws even though both hold six entries. A
            // mismatch throws DimensionError from the constructor itself.
            if (e1.GetND() != e2.GetND())
                throw new DimensionError("Mismatching operand shapes");
            for (int k = 0, n = e1.GetND(); k < n; ++k)
                if (e1.GetDim(k) != e2.GetDim(k))
                    throw new DimensionError("Mismatching operand shapes");
        }

        /// <summary> Evaluates the expression on inputs passed via write stack.
        /// It should use read stack for intermediate values.
        /// </summary>
        public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
        {
            // Operands are evaluated with the stacks swapped, so their results are pushed on ws
            // while rs serves as their scratch. This node then reads them from ws and writes its
            // own result on rs. E1 is evaluated first, which leaves E2 on top of ws.
            E1.Recursive_eval(ws, rs, xs, cache_eval);
            E2.Recursive_eval(ws, rs, xs, cache_eval);

            /* we expect that operands are stored
             * in the order in which they appear in the expression
             * i.e. operand 2 last
             */

            /* operand 2 */
            ws.Pop_expr();
            // Pop_expr exposes the top expression through ws's properties. Every value of operand
            // 2 is therefore copied into locals before the next Pop_expr replaces them with
            // operand 1's. Each *_BASE value is an int offset into the shared ws arrays.
            int ND2         = ws.Nd;
            int SB2         = ws.Shape_base;
            int NELEM2      = ws.Nelem;
            int NNZ2        = ws.Nnz;
            int NCODEATOM2  = ws.Ncodeatom;
            bool HASSP2     = ws.Hassp;
            int PTR_BASE2   = ws.Ptr_base;
            int SPBEG_BASE2 = ws.Sp_base;
            int NIDXS_BASE2 = ws.Nidxs_base;
            int COF_BASE2   = ws.Cof_base;
            int CODE_BASE2  = ws.Code_base;
            int CODEPTR_BASE2 = ws.Codeptr_base;
            int CCONST_BASE2  = ws.Cconst_base;

            /* operand 1 */
            ws.Pop_expr();
            // Operand 1 lies just below operand 2, matching the evaluation order E1 then E2.
            int ND1         = ws.Nd;
            int SB1         = ws.Shape_base;
            int NELEM1      = ws.Nelem;
            int NNZ1        = ws.Nnz;
            int NCODEATOM1  = ws.Ncodeatom;
            bool HASSP1     = ws.Hassp;
            int PTR_BASE1   = ws.Ptr_base;
            int SPBEG_BASE1 = ws.Sp_base;
            int NIDXS_BASE1 = ws.Nidxs_base;
            int COF_BASE1   = ws.Cof_base;
            int CODE_BASE1  = ws.Code_base;
            int CODEPTR_BASE1 = ws.Codeptr_base;
            int CCONST_BASE1  = ws.Cconst_base;

            // All offsets of both operands index these same three arrays. I32 holds shapes,
            // element pointers, code and code pointers. I64 holds variable indexes and sparsity
            // indexes. F64 holds coefficients and code constants.
            int[] intw = ws.I32;
            long[] longw = ws.I64;
            double[] doublew = ws.F64;
            // Once either operand has code, every nonzero of the result gets a program. Copied
            // programs end with a weight multiply, and nonzeros without code get a single push of
            // 0.0. This keeps exactly one code-pointer entry per result nonzero.
            bool has_code = NCODEATOM1 > 0 || NCODEATOM2 > 0;

            //------------------ 
            // result shape

            if (ND2 != ND1)
                throw new DimensionError("Mismatching operand shapes");
            // Checks the shapes the operands actually left on the stack, separately from the
            // constructor's check on the declared shapes.
            for (int k = 0, nd = ND2; k < nd; ++k)
                if (intw[SB2 + k] != intw[SB1 + k])
                    throw new DimensionError("Mismatching operand shapes");

            //------------------ 
            //------------------ 
            if (!HASSP2 && !HASSP1)
            {
                // dense both
                int result_nelem = NELEM1;
                // Both operands are dense over the same shape, so result_nelem is NELEM1 and each
                // element receives all nonzeros of both operands. The nonzero counts therefore
                // add.
                int result_nnz = NNZ1 + NNZ2;
                int result_ncodeatom = 0;

                if (has_code)
                {
                    // Atoms per operand: if it has code, its own atoms plus two per nonzero (PUSH
                    // weight, MUL); otherwise one PUSH per nonzero. Example: operand 1 has 3
                    // nonzeros and 5 atoms, operand 2 has 4 nonzeros and no code, giving 5+2·3 + 4
                    // = 15.
                    result_ncodeatom += NCODEATOM1 > 0 ? NCODEATOM1 + 2 * NNZ1 : NNZ1;
                    result_ncodeatom += NCODEATOM2 > 0 ? NCODEATOM2 + 2 * NNZ2 : NNZ2;
                }

                int result_nd = ND2;

                // The result is allocated dense (sparsity flag false). The sizes are exact,
                // because every counted nonzero and atom is written exactly once below.
                rs.Alloc_expr(result_nd, result_nelem, result_nnz,
                               false, result_ncodeatom);

                /* resulting expression stored on read stack
                 */
                int rshape = rs.Shape_base;
                int rptr = rs.Ptr_base;
                int ridxs = rs.Nidxs_base;
                int rcof = rs.Cof_base;
                int rcode = rs.Code_base;
                int rcodeptr = rs.Codeptr_base;
                int rcconst = rs.Cconst_base;

                int[] rintw = rs.I32;
                long[] rlongw = rs.I64;
                double[] rdoublew = rs.F64;

                int k, n;

                /* shape */

                for (k = 0, n = result_nd; k < n; ++k)
                {
                    // The shape comes from operand 1; the check above made it identical to operand
                    // 2's.
                    rintw[rshape + k] = intw[SB1 + k];
                }

                int cdst = 0;
                // Pointer arrays hold prefix offsets. Entry 0 is 0, and entry k+1 is written once
                // element k, or nonzero k, is complete. So element k spans ptr[k] up to ptr[k+1],
                // and a nonzero's program spans codeptr[nz] up to codeptr[nz+1].
                if (has_code) rintw[rcodeptr] = 0;
                rintw[rptr] = 0;

                // nz and cdst are running write positions for result nonzeros and result code
                // atoms. Both operands' copy loops share them, so the two operands' entries
                // interleave element by element.
                int nz = 0;
                for (int block = 0; block < result_nelem; ++block)
                {
                    // Within each element, operand 1's nonzeros are written first, then operand
                    // 2's.
                    for (int i0 = intw[PTR_BASE1 + block],
                         i1 = intw[PTR_BASE1 + block + 1];
                         i0 < i1; ++i0)
                    {
                        rlongw[ridxs + nz] = longw[NIDXS_BASE1 + i0];
                        // Only the coefficient is scaled; the variable index is copied unchanged.
                        rdoublew[rcof + nz] = doublew[COF_BASE1 + i0] * M1;

                        if (NCODEATOM1 > 0)
                        {
                            // Copies this nonzero's program, which lies between its two
                            // code-pointer entries in operand 1.
                            for (int m = intw[CODEPTR_BASE1 + i0], mN = intw[CODEPTR_BASE1 + i0 + 1];
                                 m < mN; ++m)
                            {
                                rintw[rcode + cdst] = intw[CODE_BASE1 + m];
                                rdoublew[rcconst + cdst] = doublew[CCONST_BASE1 + m];

                                ++cdst;
                            }

                            /* [*, M1] */
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                            // Appends PUSH M1 and MUL after the copied program, which accounts for
                            // the two extra atoms per nonzero in the size formula.
                            rdoublew[rcconst + cdst] = M1;
                            ++cdst;
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;
                            ++cdst;
                            // Closes this nonzero's program at the current atom position.
                            rintw[rcodeptr + nz + 1] = cdst;
                        }
                        else if (result_ncodeatom > 0)
                        {
                            // A nonzero without code in a result that has code gets a one-atom
                            // program pushing 0.0, matching the one-atom-per-nonzero term of the
                            // size formula.
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                            rdoublew[rcconst + cdst] = 0.0;
                            ++cdst;
                            rintw[rcodeptr + nz + 1] = cdst;
                        }
                        ++nz;
                    }

                    // Same copy for operand 2, using M2 and operand 2's offsets.
                    for (int i0 = intw[PTR_BASE2 + block],
                         i1 = intw[PTR_BASE2 + block + 1];
                         i0 < i1; ++i0)
                    {
                        rlongw[ridxs + nz] = longw[NIDXS_BASE2 + i0];
                        rdoublew[rcof + nz] = doublew[COF_BASE2 + i0] * M2;

                        if (NCODEATOM2 > 0)
                        {
                            for (int m = intw[CODEPTR_BASE2 + i0], mN = intw[CODEPTR_BASE2 + i0 + 1];
                                 m < mN; ++m)
                            {
                                rintw[rcode + cdst] = intw[CODE_BASE2 + m];
                                rdoublew[rcconst + cdst] = doublew[CCONST_BASE2 + m];

                                ++cdst;
                            }
                            /* [*, M2] */
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                            rdoublew[rcconst + cdst] = M2;
                            ++cdst;
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;

                            ++cdst;
                            rintw[rcodeptr + nz + 1] = cdst;
                        }
                        else if (result_ncodeatom > 0)
                        {
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                            rdoublew[rcconst + cdst] = 0.0;
                            ++cdst;
                            rintw[rcodeptr + nz + 1] = cdst;
                        }
                        ++nz;
                    }

                    // Closes the element. nz now equals the total number of nonzeros written for
                    // elements 0 through block.
                    rintw[rptr + block + 1] = nz;
                }
            }
            else if (!HASSP2 || !HASSP1)
            {
                /* it does not happen often that one operand is sparse
                    * with BaseExpression.ensure_sparse_expr the set should be canceled as well
                    * so this case may seem redundant;
                    * however, there se still cases when we may end up with sparse and dense expression mixed
                    * e.g. sparse expression with self-weighted indexes is added to dense expression
                    * we hope this does not happen too often, as it is suboptimal performance-wise
                    * - see ExprWSum
                    */

                double M_d, M_s;
                // The _d and _s locals point at whichever operand is dense or sparse, so one loop
                // serves both orders. Within each element the dense operand's nonzeros are always
                // written first, even when the dense one is E2.
                int NELEM_d, NNZ_d, NELEM_s, NNZ_s, PTR_BASE_d, PTR_BASE_s, SPBEG_BASE_s = -1, NIDXS_BASE_d, NIDXS_BASE_s, COF_BASE_d, COF_BASE_s, CODE_BASE_d, CODE_BASE_s, CODEPTR_BASE_d, CODEPTR_BASE_s, CCONST_BASE_d, CCONST_BASE_s;
                int NCODEATOM_d, NCODEATOM_s;
                int j = 0;

                // HASSP1 false means operand 1 is the dense one; otherwise the outer test
                // guarantees operand 2 is.
                if (!HASSP1)
                {
                    /* the first operand is the dense one */
                    NELEM_d = NELEM1;  NELEM_s = NELEM2;
                    NNZ_d = NNZ1;      NNZ_s = NNZ2;
                    NCODEATOM_d = NCODEATOM1; NCODEATOM_s = NCODEATOM2;
                    PTR_BASE_d = PTR_BASE1; PTR_BASE_s   = PTR_BASE2;
                    SPBEG_BASE_s = SPBEG_BASE2;
                    NIDXS_BASE_d = NIDXS_BASE1; NIDXS_BASE_s = NIDXS_BASE2;
                    COF_BASE_d = COF_BASE1; COF_BASE_s = COF_BASE2;
                    CODE_BASE_d = CODE_BASE1; CODE_BASE_s = CODE_BASE2;
                    CODEPTR_BASE_d = CODEPTR_BASE1; CODEPTR_BASE_s = CODEPTR_BASE2;
                    CCONST_BASE_d = CCONST_BASE1; CCONST_BASE_s = CCONST_BASE2;

                    M_d = M1; M_s = M2;
                }
                else
                {
                    NELEM_d = NELEM2; NELEM_s = NELEM1;
                    NNZ_d = NNZ2; NNZ_s = NNZ1;
                    NCODEATOM_d = NCODEATOM2; NCODEATOM_s = NCODEATOM1;
                    PTR_BASE_d = PTR_BASE2;
                    PTR_BASE_s   = PTR_BASE1;
                    SPBEG_BASE_s = SPBEG_BASE1;
                    NIDXS_BASE_d = NIDXS_BASE2;   NIDXS_BASE_s = NIDXS_BASE1;
                    COF_BASE_d = COF_BASE2;       COF_BASE_s = COF_BASE1;
                    CODE_BASE_d = CODE_BASE2;     CODE_BASE_s = CODE_BASE1;
                    CODEPTR_BASE_d = CODEPTR_BASE2; CODEPTR_BASE_s = CODEPTR_BASE1;
                    CCONST_BASE_d = CCONST_BASE2; CCONST_BASE_s = CCONST_BASE1;

                    M_d = M2; M_s = M1;
                }

                //------------------ 

                int result_nelem = NELEM_d;
                int result_nnz = NNZ_d + NNZ_s;
                int result_nd = ND2;
                int result_ncodeatom = 0;

                if (has_code)
                {
                    result_ncodeatom += NCODEATOM_d > 0 ? NCODEATOM_d + 2 * NNZ_d : NNZ_d;
                    result_ncodeatom += NCODEATOM_s > 0 ? NCODEATOM_s + 2 * NNZ_s : NNZ_s;
                }

                // The result is allocated dense, with exact nonzero and atom counts, as in the
                // both-dense case.
                rs.Alloc_expr(result_nd, result_nelem, result_nnz,
                               false, result_ncodeatom);

                /* resulting expression stored on read stack */

                int rshape = rs.Shape_base;
                int rptr = rs.Ptr_base;
                int ridxs = rs.Nidxs_base;
                int rcof = rs.Cof_base;
                int rcode = rs.Code_base;
                int rcodeptr = rs.Codeptr_base;
                int rcconst = rs.Cconst_base;

                long[] rlongw = rs.I64;
                double[] rdoublew = rs.F64;
                int[] rintw = rs.I32;

                /* shape */
                for (int k = 0, nd = result_nd; k < nd; ++k)
                    rintw[rshape + k] = intw[SB1 + k];

                // nelem counts closed elements and is checked at the end. j is the next unread
                // element of the sparse operand.
                int cdst = 0, nelem = 0,
                    nz = 0;

                if (has_code) rintw[rcodeptr] = 0;
                rintw[rptr] = 0;

                // Walks every element of the dense operand in order. Each result element is that
                // dense element's nonzeros plus any sparse element stored at the same index.
                for (int block_d = 0; block_d < result_nelem; ++block_d)
                {
                    /* dense set */
                    for (int i0 = intw[PTR_BASE_d + block_d],
                         i1 = intw[PTR_BASE_d + block_d + 1];
                         i0 < i1; ++i0)
                    {
                        rlongw[ridxs + nz] = longw[NIDXS_BASE_d + i0];
                        rdoublew[rcof + nz] = doublew[COF_BASE_d + i0] * M_d;

                        if (NCODEATOM_d > 0)
                        {
                            for (int m = intw[CODEPTR_BASE_d + i0], mN = intw[CODEPTR_BASE_d + i0 + 1];
                                 m < mN; ++m)
                            {
                                rintw[rcode + cdst] = intw[CODE_BASE_d + m];
                                rdoublew[rcconst + cdst] = doublew[CCONST_BASE_d + m];
                                ++cdst;
                            }
                            /* [*, M_d] */
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                            rdoublew[rcconst + cdst] = M_d;
                            ++cdst;
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;
                            ++cdst;
                            rintw[rcodeptr + nz + 1] = cdst;
                        }
                        else if (result_ncodeatom > 0)
                        {
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                            rdoublew[rcconst + cdst] = 0.0;
                            ++cdst;
                            rintw[rcodeptr + nz + 1] = cdst;

                        }
                        ++nz;
                    }

                    /* sparse set:
                     * we need to locate the matching (if any) entry in the
                     * sparse operand; we rely on the sortedness
                     */
                    if (j < NELEM_s && block_d == longw[SPBEG_BASE_s + j])
                    {
                        // Sparse element j is consumed only when its stored index equals the
                        // current dense element, so the indexes must be strictly ascending and
                        // below result_nelem. Example: sparse indexes [1,3] with 4 dense elements.
                        // Elements 0 and 2 get only dense entries, element 1 takes j=0, and
                        // element 3 takes j=1.
                        for (int i0 = intw[PTR_BASE_s + j],
                             i1 = intw[PTR_BASE_s + j + 1];
                             i0 < i1; ++i0)
                        {
                            rlongw[ridxs + nz] = longw[NIDXS_BASE_s + i0];
                            // The sparse operand's coefficients are scaled by its own weight, M_s.
                            rdoublew[rcof + nz] = doublew[COF_BASE_s + i0] * M_s;

                            /* [dstbase+codeoffset:dstbase+end] = src[i0:i1] */
                            if (NCODEATOM_s > 0)
                            {
                                for (int m = intw[CODEPTR_BASE_s + i0], mN = intw[CODEPTR_BASE_s + i0 + 1];
                                     m < mN; ++m)
                                {
                                    rintw[rcode + cdst] = intw[CODE_BASE_s + m];
                                    rdoublew[rcconst + cdst] = doublew[CCONST_BASE_s + m];
                                    ++cdst;
                                }
                                /* [*, M_s] */
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                rdoublew[rcconst + cdst] = M_s;
                                ++cdst;
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;

                                ++cdst;
                                rintw[rcodeptr + nz + 1] = cdst;
                            }
                            else if (result_ncodeatom > 0)
                            {
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                rdoublew[rcconst + cdst] = 0.0;
                                ++cdst;
                                rintw[rcodeptr + nz + 1] = cdst;

                            }
                            ++nz;
                        }
                        ++j;
                    }

                    // nelem tracks block_d, so this closes the current result element.
                    rintw[rptr + nelem + 1] = nz;
                    ++nelem;
                }

                // These checks catch layout problems. For example, if a sparse index is out of
                // order or out of range, that element is never consumed, j stops early, and nz
                // falls short of result_nnz whenever the skipped element has nonzeros.
                if (nelem != result_nelem) throw new UnexpectedError("Internal: invalid nelem");
                if (nz != result_nnz) throw new UnexpectedError("Internal: invalid nnz");
                if (cdst != result_ncodeatom) throw new UnexpectedError("Internal: invalid codei");
            }
            else
            {
                /* both are spars and share the same shape 
                 * we may copy the indexes (to preserve sorted order
                 * or compute sparsity pattern of the result
                 */

                int result_nnz_estimated = NNZ1 + NNZ2,
                    result_nelem = 0,
                    result_nd = ND2;

                // Same atom-count formula as the dense case: atoms plus two per nonzero for an
                // operand with code, one per nonzero otherwise.
                int result_ncodeatom_estimated = 0;
                if (has_code)
                {
                    result_ncodeatom_estimated += NCODEATOM1 > 0 ? NCODEATOM1 + 2 * NNZ1 : NNZ1;
                    result_ncodeatom_estimated += NCODEATOM2 > 0 ? NCODEATOM2 + 2 * NNZ2 : NNZ2;
                }

                // shp is the number of elements in the full shape, the product of the extents. It
                // is computed in long so the product is not limited to int range.
                long shp = 1;
                for (int k = 0; k < ND1; ++k) shp *= intw[SB1 + k];

                {
                    /* count result_nelem */
                    int pos1 = 0, pos2 = 0;
                    // Counts the union of both sorted index lists with a merge; an index present
                    // in both is counted once. Example: [0,2,5] and [2,3]. 0<2 counts 1, 2==2
                    // counts 2, 5>3 counts 3, and the tail of the first list adds 1, so
                    // result_nelem is 4.
                    while (pos1 < NELEM1 && pos2 < NELEM2)
                    {
                        if (longw[SPBEG_BASE1 + pos1] < longw[SPBEG_BASE2 + pos2])
                        {
                            ++result_nelem; ++pos1;
                        }
                        else if (longw[SPBEG_BASE1 + pos1] > longw[SPBEG_BASE2 + pos2])
                        {
                            ++result_nelem; ++pos2;
                        }
                        else
                        {
                            ++result_nelem; ++pos1; ++pos2;
                        }
                    }
                    // After one list runs out, every index left in the other is new, so the
                    // remainders are added.
                    result_nelem += NELEM1 - pos1 + NELEM2 - pos2;
                }

                // If the union covers every element of the shape, the result is stored dense. With
                // sorted, in-range indexes, a union of shp indexes is exactly 0 through shp-1, so
                // merge order equals dense order. Example: a 2x3 shape with a union of 4 stays
                // sparse; a union of 6 becomes dense.
                bool delsparse = (result_nelem < shp);

                // The nonzero and atom sizes are exact, since every nonzero of both operands is
                // copied once.
                rs.Alloc_expr(result_nd, result_nelem, result_nnz_estimated,
                               delsparse, result_ncodeatom_estimated);

                /* push the result to read stack 
                 */
                int rshape = rs.Shape_base;
                int rptr = rs.Ptr_base;
                int ridxs = rs.Nidxs_base;
                int rcof = rs.Cof_base;
                int rcode = rs.Code_base;
                int rcodeptr = rs.Codeptr_base;
                int rcconst = rs.Cconst_base;
                // A dense result has no sparsity array, yet the merge below still writes each
                // element's index. Those writes go to a scratch block from Alloci64, which Popi64
                // releases at the end.
                int rspbeg = delsparse ? rs.Sp_base : rs.Alloci64(result_nelem);

                int[] rintw = rs.I32;
                long[] rlongw = rs.I64;
                double[] rdoublew = rs.F64;

                /* shape */
                for (int k = 0, nd = result_nd; k < nd; ++k)
                    rintw[rshape + k] = intw[SB1 + k];

                // i and j are the next unread elements of operand 1 and operand 2. nelem, nz and
                // cdst are the write positions for elements, nonzeros and code atoms.
                int cdst = 0, nelem = 0,
                    i = 0, j = 0, nz = 0;

                if (has_code) rintw[rcodeptr] = 0;
                rintw[rptr] = 0;

                // Merges while both operands still have elements. Each step emits the smaller
                // index, or both operands' entries when the indexes are equal.
                while (!(i >= NELEM1 || j >= NELEM2))
                {
                    // Operand 1's index is smaller, so that element comes from operand 1 alone.
                    if (longw[SPBEG_BASE1 + i] < longw[SPBEG_BASE2 + j])
                    {
                        for (int p = intw[PTR_BASE1 + i], pN = intw[PTR_BASE1 + i + 1]; p < pN; ++p)
                        {
                            rlongw[ridxs + nz] = longw[NIDXS_BASE1 + p];
                            rdoublew[rcof + nz] = M1 * doublew[COF_BASE1 + p];

                            if (NCODEATOM1 > 0)
                            {
                                /* [dstbase+codeoffset:dstbase+end] = src[i0:i1] */
                                for (int m = intw[CODEPTR_BASE1 + p], mN = intw[CODEPTR_BASE1 + p + 1];
                                     m < mN; ++m)
                                {
                                    rintw[rcode + cdst] = intw[CODE_BASE1 + m];
                                    rdoublew[rcconst + cdst] = doublew[CCONST_BASE1 + m];

                                    ++cdst;
                                }

                                /* *  [M1] */
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                rdoublew[rcconst + cdst] = M1;
                                ++cdst;
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;

                                ++cdst;
                                rintw[rcodeptr + nz + 1] = cdst;
                            }
                            else if (result_ncodeatom_estimated > 0)
                            {
                                /* *  [0] */
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                rdoublew[rcconst + cdst] = 0.0;
                                ++cdst;
                                rintw[rcodeptr + nz + 1] = cdst;
                            }

                            ++nz;
                        }

                        // Records the element's index and closes it, so result indexes come out in
                        // ascending order.
                        rlongw[rspbeg + nelem] = longw[SPBEG_BASE1 + i];
                        rintw[rptr + nelem + 1] = nz; ++nelem;
                        ++i;
                    }
                    else if (longw[SPBEG_BASE1 + i] > longw[SPBEG_BASE2 + j])
                    {
                        // Operand 2's index is smaller, so that element comes from operand 2
                        // alone.
                        for (int p = intw[PTR_BASE2 + j], pN = intw[PTR_BASE2 + j + 1]; p < pN; ++p)
                        {
                            rlongw[ridxs + nz] = longw[NIDXS_BASE2 + p];
                            rdoublew[rcof + nz] = M2 * doublew[COF_BASE2 + p];

                            if (NCODEATOM2 > 0)
                            {
                                /* [dstbase+codeoffset:dstbase+end] = src[i0:i1] */
                                for (int m = intw[CODEPTR_BASE2 + p], mN = intw[CODEPTR_BASE2 + p + 1];
                                     m < mN; ++m)
                                {
                                    rintw[rcode + cdst] = intw[CODE_BASE2 + m];
                                    rdoublew[rcconst + cdst] = doublew[CCONST_BASE2 + m];

                                    ++cdst;
                                }

                                /* *  [M2] */

                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                rdoublew[rcconst + cdst] = M2;
                                ++cdst;
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;

                                ++cdst;
                                rintw[rcodeptr + nz + 1] = cdst;
                            }
                            else if (result_ncodeatom_estimated > 0)
                            {
                                /* *  [0] */
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                rdoublew[rcconst + cdst] = 0.0;
                                ++cdst;
                                rintw[rcodeptr + nz + 1] = cdst;
                            }

                            ++nz;
                        }

                        rlongw[rspbeg + nelem] = longw[SPBEG_BASE2 + j];
                        rintw[rptr + nelem + 1] = nz; ++nelem;
                        ++j;
                    }
                    else
                    {
                        // Equal indexes: operand 1's nonzeros and then operand 2's go into a
                        // single result element.
                        for (int p = intw[PTR_BASE1 + i], pN = intw[PTR_BASE1 + i + 1]; p < pN; ++p)
                        {
                            rlongw[ridxs + nz] = longw[NIDXS_BASE1 + p];
                            rdoublew[rcof + nz] = M1 * doublew[COF_BASE1 + p];

                            if (NCODEATOM1 > 0)
                            {
                                /* [dstbase+codeoffset:dstbase+end] = src[i0:i1] */
                                for (int m = intw[CODEPTR_BASE1 + p], mN = intw[CODEPTR_BASE1 + p + 1];
                                     m < mN; ++m)
                                {
                                    rintw[rcode + cdst] = intw[CODE_BASE1 + m];
                                    rdoublew[rcconst + cdst] = doublew[CCONST_BASE1 + m];

                                    ++cdst;
                                }

                                /* *  [M1] */
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                rdoublew[rcconst + cdst] = M1;
                                ++cdst;
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;

                                ++cdst;
                                rintw[rcodeptr + nz + 1] = cdst;
                            }
                            else if (result_ncodeatom_estimated > 0)
                            {
                                /* *  [0] */
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                rdoublew[rcconst + cdst] = 0.0;
                                ++cdst;
                                rintw[rcodeptr + nz + 1] = cdst;
                            }
                            ++nz;
                        }

                        for (int p = intw[PTR_BASE2 + j], pN = intw[PTR_BASE2 + j + 1]; p < pN; ++p)
                        {
                            rlongw[ridxs + nz] = longw[NIDXS_BASE2 + p];
                            rdoublew[rcof + nz] = M2 * doublew[COF_BASE2 + p];

                            if (NCODEATOM2 > 0)
                            {
                                /* [dstbase+codeoffset:dstbase+end] = src[i0:i1] */
                                for (int m = intw[CODEPTR_BASE2 + p], mN = intw[CODEPTR_BASE2 + p + 1];
                                     m < mN; ++m)
                                {
                                    rintw[rcode + cdst] = intw[CODE_BASE2 + m];
                                    rdoublew[rcconst + cdst] = doublew[CCONST_BASE2 + m];

                                    ++cdst;
                                }
                                /* *  [M2] */
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                rdoublew[rcconst + cdst] = M2;
                                ++cdst;
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;

                                ++cdst;
                                rintw[rcodeptr + nz + 1] = cdst;
                            }
                            else if (result_ncodeatom_estimated > 0)
                            {
                                /* *  [0] */
                                rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                rdoublew[rcconst + cdst] = 0.0;
                                ++cdst;
                                rintw[rcodeptr + nz + 1] = cdst;
                            }
                            ++nz;
                        }

                        // The index is taken from operand 1; in this branch both operands hold the
                        // same value.
                        rlongw[rspbeg + nelem] = longw[SPBEG_BASE1 + i];
                        rintw[rptr + nelem + 1] = nz; ++nelem;

                        ++i; ++j;
                    }
                }

                /* any remaining elements? */
                for (; i < NELEM1; ++i)
                {
                    // Copies whatever remains after the merge. At most one of these two tail loops
                    // does any work, because the merge stopped when one operand was exhausted.
                    for (int p = intw[PTR_BASE1 + i], pN = intw[PTR_BASE1 + i + 1]; p < pN; ++p)
                    {
                        rlongw[ridxs + nz] = longw[NIDXS_BASE1 + p];
                        rdoublew[rcof + nz] = M1 * doublew[COF_BASE1 + p];

                        if (NCODEATOM1 > 0)
                        {
                            /* [dstbase+codeoffset:dstbase+end] = src[i0:i1] */
                            for (int m = intw[CODEPTR_BASE1 + p], mN = intw[CODEPTR_BASE1 + p + 1];
                                 m < mN; ++m)
                            {
                                rintw[rcode + cdst] = intw[CODE_BASE1 + m];
                                rdoublew[rcconst + cdst] = doublew[CCONST_BASE1 + m];

                                ++cdst;
                            }

                            /* *  [M1] */
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                            rdoublew[rcconst + cdst] = M1;
                            ++cdst;
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;

                            ++cdst;
                            rintw[rcodeptr + nz + 1] = cdst;
                        }
                        else if (result_ncodeatom_estimated > 0)
                        {
                            /* *  [0] */
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                            rdoublew[rcconst + cdst] = 0.0;
                            ++cdst;
                            rintw[rcodeptr + nz + 1] = cdst;
                        }
                        ++nz;
                    }

                    rlongw[rspbeg + nelem] = longw[SPBEG_BASE1 + i];
                    rintw[rptr + nelem + 1] = nz; ++nelem;
                }


                // Tail of operand 2, handled like operand 1's tail but with M2.
                for (; j < NELEM2; ++j)
                {
                    for (int p = intw[PTR_BASE2 + j], pN = intw[PTR_BASE2 + j + 1]; p < pN; ++p)
                    {
                        rlongw[ridxs + nz] = longw[NIDXS_BASE2 + p];
                        rdoublew[rcof + nz] = M2 * doublew[COF_BASE2 + p];

                        if (NCODEATOM2 > 0)
                        {
                            /* [dstbase+codeoffset:dstbase+end] = src[i0:i1] */
                            for (int m = intw[CODEPTR_BASE2 + p], mN = intw[CODEPTR_BASE2 + p + 1];
                                 m < mN; ++m)
                            {
                                rintw[rcode + cdst] = intw[CODE_BASE2 + m];
                                rdoublew[rcconst + cdst] = doublew[CCONST_BASE2 + m];

                                ++cdst;
                            }

                            /* *  [M2] */
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                            rdoublew[rcconst + cdst] = M2;
                            ++cdst;
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;
                            ++cdst;
                            rintw[rcodeptr + nz + 1] = cdst;
                        }
                        else if (result_ncodeatom_estimated > 0)
                        {

                            /* *  [0] */
                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                            rdoublew[rcconst + cdst] = 0.0;
                            ++cdst;
                            rintw[rcodeptr + nz + 1] = cdst;
                        }
                        ++nz;
                    }

                    rlongw[rspbeg + nelem] = longw[SPBEG_BASE2 + j];
                    rintw[rptr + nelem + 1] = nz; ++nelem;
                }

                // When the result is dense, this releases the scratch index block reserved by
                // Alloci64 above, the same number of int64 slots.
                if (!delsparse) rs.Popi64(result_nelem);
            }
        }

        public override bool Compress_when_caching()
        {
            return true;
        }

        public override string ToString()
        {
            // Renders as ExprAdd(e1,e2; m1,m2), using the operands' own strings.
            return new StringBuffer().A("ExprAdd(").A(E1.ToString()).A(",").A(E2.ToString()).A("; ").A(M1).A(",").A(M2).A(")").ToString();
        }
    }
}
