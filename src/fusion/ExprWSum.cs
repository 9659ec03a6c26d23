/*
 * Builds the weighted sum of any number of expressions that share one shape, with Es[i] scaled by
 * W[i]. The constructor checks the weight count and the shapes and keeps its own operand array.
 * Eval evaluates every operand onto ws, pops them into per-operand offset arrays and writes one
 * result on rs. If any operand is dense, the result is dense and is filled by a count, prefix-sum
 * and scatter pass that uses xs as scratch for code offsets. If all operands are sparse, a k-way
 * merge over the sorted element indexes writes a sparse result, with each element's nonzeros
 * concatenated in operand order.
 */
using evnerel.fusion.Utils;
namespace evnerel.fusion
{
    public sealed class ExprWSum:
        BaseExpression
    {
        /// <summary>
        /// W[i] is the weight of Es[i]; the constructor enforces equal lengths.
        /// </summary>
        private double[]     W;
        private Expression[] Es;

        /// <summary>
        /// es must be non-empty, because es[0] supplies the shape in the base call before any check
        /// runs.
        /// </summary>
        public ExprWSum(Expression[] es, double[] w) :
        base(ModelFrom(es), es[0].GetShape()) 
        {
            if ( w.Length != es.Length ) throw new LengthError("Mismatching weights and expressions array lengths");
            W = Utils.Tools.Arraycopy(w);

            // Every operand must match es[0] in its number of dimensions and in every extent.
            int[] shape = es[0].GetShape();
            int    d    = shape.Length;
            for (int i = 1, ie = es.Length; i < ie; ++i)
            {
                int[] tmp = es[i].GetShape();
                if (d != tmp.Length)
                    throw new DimensionError("Mismatching expression shapes");
                for (int k = 0, ke = d; k < ke; ++k)
                    if (shape[k] != tmp[k])
                        throw new DimensionError("Mismatching expression shapes");
            }
            // The operands are copied into a new array, so later changes to the caller's es array
            // do not change this node's operands.
            Expression[] es_copy = new Expression[0]; int es_copy_nptr = 0;
            int copy_from = 0;
            int copy_to = es.Length;
            if (copy_to > copy_from) es_copy = new Expression[copy_to - copy_from]; for (int copy_i = copy_from; copy_i < copy_to; ++copy_i) { es_copy[es_copy_nptr] = es[copy_i]; ++es_copy_nptr; }
            Es = es_copy;
        }

        public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
        {
            // Operands are evaluated with the stacks swapped, in order, so their results land on
            // ws with the last operand on top.
            int num = Es.Length;
            for (int k = 0, m = num; k < m; ++k)
            {
                Es[k].Recursive_eval(ws, rs, xs, cache_eval);
            }

            /** pop arguments from stack */
            int[] ND = new int[num];
            int[] NELEM = new int[num];
            int[] NNZ = new int[num];
            int[] NCODEATOM = new int[num];
            int[] PTR_BASE = new int[num];
            int[] SPBEG_BASE = new int[num];
            int[] NIDXS_BASE = new int[num];
            int[] COF_BASE = new int[num];
            int[] SB = new int[num];
            int[] CODE_BASE = new int[num];
            int[] CODEPTR_BASE = new int[num];
            int[] CCONST_BASE = new int[num];
            bool[] HASSP = new bool[num];
            for (int k = 0, m = num; k < m; ++k)
            {
                // Popping runs from the top, so slot num-1-k is filled and slot i ends up holding
                // operand i. With three operands, the first pop (k=0) is Es[2] and goes to slot 2.
                ws.Pop_expr();
                ND[num - 1 - k] = ws.Nd;
                NELEM[num - 1 - k] = ws.Nelem;
                NNZ[num - 1 - k] = ws.Nnz;
                NCODEATOM[num - 1 - k] = ws.Ncodeatom;
                PTR_BASE[num - 1 - k] = ws.Ptr_base;
                SPBEG_BASE[num - 1 - k] = ws.Sp_base;
                NIDXS_BASE[num - 1 - k] = ws.Nidxs_base;
                COF_BASE[num - 1 - k] = ws.Cof_base;
                SB[num - 1 - k] = ws.Shape_base;
                CODE_BASE[num - 1 - k] = ws.Code_base;
                CODEPTR_BASE[num - 1 - k] = ws.Codeptr_base;
                CCONST_BASE[num - 1 - k] = ws.Cconst_base;
                HASSP[num - 1 - k] = ws.Hassp;
            }
            // All stored offsets index these shared ws arrays.
            int[] intw = ws.I32;
            long[] longw = ws.I64;
            double[] doublew = ws.F64;

            /* determine output shape */
            {
                // Compares every operand's stacked shape with operand 0's; any mismatch in rank or
                // extent throws.
                bool b = true;
                for (int k = 1; k < num; ++k)
                {
                    b = b && ND[0] == ND[k];
                    for (int i = 0, ie = ND[0]; i < ie; ++i)
                        b = b && intw[SB[0] + i] == intw[SB[k] + i];
                }
                if (!b) throw new DimensionError("Mismatching operand shapes");
            }
            int s_p = 0;
            int s_from = 0;
            int s_to = ND[0];
            int[] resultshape = new int[0];
            // The result shape is a copy of operand 0's shape.
            if (s_to > s_from) resultshape = new int[s_to - s_from]; for (int s_i = s_from; s_i < s_to; ++s_i) { resultshape[s_p] = intw[SB[0] + s_i]; ++s_p; }
            // A single dense operand makes the result dense.
            bool do_dense = false;
            for (int k = 0, m = num; k < m; ++k)
            {
                if (!HASSP[k])
                {
                    do_dense = true;
                    break;
                }
            }
            // Once any operand has code, every result nonzero gets a program, as in the counts
            // below.
            bool has_code = false;
            for (int k = 0, m = num; k < m; ++k)
            {
                if (NCODEATOM[k] > 0)
                {
                    has_code = true;
                    break;
                }
            }
            int result_nnz_estimate = 0, result_nelem = 0, result_ncodeatom_estimate = 0;
            if (do_dense)
            {
                // In dense mode the result has one element per entry of the shape, taken from
                // Set.Size. Dense operands map element j to result element j, and sparse ones map
                // through their stored indexes.
                result_nelem = (int)Set.Size(resultshape);
                /* nelem is the same for each operand in dense mode
                 * nnz is the sum of NNZ
                 * ncodeatom is the sum of ncodeatom + 2*NNZ[i]
                 */
                for (int k = 0, m = num; k < m; ++k)
                {
                    // The nonzeros are concatenated, so their counts add. Atoms per operand: its
                    // own atoms plus two per nonzero (PUSH weight, MUL) if it has code, otherwise
                    // one PUSH per nonzero.
                    result_nnz_estimate += NNZ[k];
                    if (has_code)
                        result_ncodeatom_estimate += NCODEATOM[k] > 0 ? NCODEATOM[k] + 2 * NNZ[k] : NNZ[k];
                }
            }
            else
            {
                // Counts the distinct indexes across all sorted sparse operands with a k-way
                // merge; p[k] is operand k's next unread element. Example: [1,4] and [1,2] yield
                // next values 1, 2 and 4, so result_nelem is 3.
                bool eos = false;
                int[] p = new int[num];
                for (int k = 0, m = num; k < m; ++k)
                {
                    result_nnz_estimate += NNZ[k];
                    if (has_code)
                        result_ncodeatom_estimate += NCODEATOM[k] > 0 ? NCODEATOM[k] + 2 * NNZ[k] : NNZ[k];
                }
                while (!eos)
                {
                    long next = -1;
                    /* find next */
                    for (int k = 0, m = num; k < m; ++k)
                    {
                        // next becomes the smallest head index among the operands not yet
                        // exhausted; it stays -1 when all are exhausted.
                        if (p[k] < NELEM[k] && (next < 0 || longw[SPBEG_BASE[k] + p[k]] < next))
                            next = longw[SPBEG_BASE[k] + p[k]];
                    }
                    if (next >= 0)
                    {
                        /* find files with the matching element */
                        for (int k = 0, m = num; k < m; ++k)
                        {
                            // Every operand whose head equals next advances, so an index shared by
                            // several operands is counted once.
                            if (p[k] < NELEM[k] && next == longw[SPBEG_BASE[k] + p[k]])
                                ++p[k];
                        }
                        ++result_nelem;
                    }
                    else eos = true;
                }
            }

            // The sparsity flag is set only when every operand is sparse. Such a result stays
            // sparse even if the union covers every element.
            rs.Alloc_expr(ND[0], result_nelem, result_nnz_estimate, !do_dense, result_ncodeatom_estimate);

            int rptr = rs.Ptr_base,
                ridxs = rs.Nidxs_base,
                rspbeg = rs.Sp_base,
                rshape = rs.Shape_base,
                rcof = rs.Cof_base,
                rcode = rs.Code_base,
                rcodeptr = rs.Codeptr_base,
                rcconst = rs.Cconst_base;

            int[] rintw = rs.I32;
            long[] rlongw = rs.I64;
            double[] rdoublew = rs.F64;

            /* result shape */
            for (int k = 0, m = ND[0]; k < m; ++k)
                rintw[rshape + k] = resultshape[k];
            if (result_ncodeatom_estimate > 0) rintw[rcodeptr] = 0;
            // The pointer entries are zeroed because the dense pass first uses them as per-element
            // counters.
            for (int k = 0, m = result_nelem + 1; k < m; ++k) rintw[rptr + k] = 0;

            if (do_dense)
            {
                /* for each operand store the index pointer in temp array */
                int tmp = -9999;
                // Per-element code-atom offsets live on xs, one more entry than there are
                // elements. They are reserved only when the result has code.
                if (result_ncodeatom_estimate > 0)
                    tmp = xs.Alloci32(result_nelem + 1);
                int[] thetmp = xs.I32;

                if (result_ncodeatom_estimate > 0) for (int k = 0, m = result_nelem + 1; k < m; ++k)
                        thetmp[tmp + k] = 0;
                // First pass: adds each operand element's nonzero count into slot idx+1, where idx
                // is j for a dense operand and the stored index for a sparse one.
                for (int i = 0, ie = num; i < ie; ++i)
                {
                    if (HASSP[i])
                    {
                        for (int j = 0; j < NELEM[i]; ++j)
                        {
                            rintw[(int)(rptr + longw[SPBEG_BASE[i] + j] + 1)] += intw[PTR_BASE[i] + j + 1] - intw[PTR_BASE[i] + j];
                            if (NCODEATOM[i] > 0)
                            {
                                // The element's code atoms span codeptr from its first nonzero to
                                // just past its last. Two per nonzero are added for the weight
                                // push and multiply.
                                thetmp[(int)(tmp + longw[SPBEG_BASE[i] + j] + 1)]
                                +=
                                (intw[CODEPTR_BASE[i] + intw[PTR_BASE[i] + j + 1]]
                                 - intw[CODEPTR_BASE[i] + intw[PTR_BASE[i] + j]]
                                 + 2 * (intw[PTR_BASE[i] + j + 1] - intw[PTR_BASE[i] + j]));
                            }
                            else if (has_code)
                                thetmp[(int)(tmp + longw[SPBEG_BASE[i] + j] + 1)] += intw[PTR_BASE[i] + j + 1] - intw[PTR_BASE[i] + j];
                        }

                    }
                    else
                    {
                        for (int j = 0; j < NELEM[i]; ++j)
                        {
                            rintw[rptr + j + 1] += intw[PTR_BASE[i] + j + 1] - intw[PTR_BASE[i] + j];
                            if (NCODEATOM[i] > 0)
                            {
                                thetmp[tmp + j + 1]
                                +=
                                (intw[CODEPTR_BASE[i] + intw[PTR_BASE[i] + j + 1]]
                                 - intw[CODEPTR_BASE[i] + intw[PTR_BASE[i] + j]]
                                 + 2 * (intw[PTR_BASE[i] + j + 1] - intw[PTR_BASE[i] + j]));
                            }
                            else if (has_code)
                                thetmp[tmp + j + 1] += intw[PTR_BASE[i] + j + 1] - intw[PTR_BASE[i] + j];
                        }
                    }
                }
                /* cumsum */
                for (int k = 0, m = result_nelem; k < m; ++k)
                    rintw[rptr + k + 1] += rintw[rptr + k];
                // After these prefix sums, rptr[k] and thetmp[k] hold the first nonzero and first
                // code atom of element k. The scatter pass below uses them as moving write
                // cursors.
                if (result_ncodeatom_estimate > 0)
                {
                    for (int k = 0, m = result_nelem; k < m; ++k)
                    {
                        thetmp[tmp + k + 1] += thetmp[tmp + k];
                    }
                }
                /* write */
                for (int i = 0, ie = num; i < ie; ++i)
                {
                    // Second pass: appends each operand's nonzeros at its element's cursor.
                    // Operands are visited in order, so within every result element operand 0's
                    // entries come first.
                    if (HASSP[i])
                    {
                        for (int j = 0, je = NELEM[i]; j < je; ++j)
                        {
                            int nnzi_from = intw[PTR_BASE[i] + j];
                            int nnzi_to = intw[PTR_BASE[i] + j + 1];

                            long idx = longw[SPBEG_BASE[i] + j];
                            // k0 is the element's next free nonzero slot and code_k0 its next free
                            // code atom.
                            int k0 = rintw[(int)(rptr + idx)];
                            int code_k0 = has_code ? thetmp[(int)(tmp + idx)] : -10000;

                            for (int nzi = nnzi_from; nzi < nnzi_to; ++nzi)
                            {
                                rlongw[ridxs + k0] = longw[NIDXS_BASE[i] + nzi];
                                // Each coefficient is scaled by its own operand's weight.
                                rdoublew[rcof + k0] = W[i] * doublew[COF_BASE[i] + nzi];

                                if (has_code)
                                {
                                    if (NCODEATOM[i] > 0) /* [*, W[i] ] MUL */
                                    {
                                        /* dstbase+codeoffset:dstbase+end] = src[i0:i1] */
                                        for (int m = intw[CODEPTR_BASE[i] + nzi], mN = intw[CODEPTR_BASE[i] + nzi + 1];
                                             m < mN; ++m)
                                        {
                                            // Copies this nonzero's program, which ends up at the
                                            // element's code cursor.
                                            rintw[rcode + code_k0] = intw[CODE_BASE[i] + m];
                                            rdoublew[rcconst + code_k0] = doublew[CCONST_BASE[i] + m];
                                            ++code_k0;
                                        }
                                        /* *  [w[i]] */
                                        rintw[rcode + code_k0] = (int)BaseExpression.OpCode.PUSH;
                                        // The appended PUSH W[i] and MUL scale the program's value
                                        // by the operand's weight.
                                        rdoublew[rcconst + code_k0] = W[i];
                                        ++code_k0;
                                        rintw[rcode + code_k0] = (int)BaseExpression.OpCode.MUL;
                                        ++code_k0;
                                    }
                                    else
                                    {
                                        /* *  [0] */
                                        rintw[rcode + code_k0] = (int)BaseExpression.OpCode.PUSH;
                                        rdoublew[rcconst + code_k0] = 0.0;
                                        ++code_k0;
                                    }
                                    // Records where this nonzero's program ends. Element code
                                    // regions follow element order and nonzeros fill them in the
                                    // same order, so codeptr stays ascending.
                                    rintw[rcodeptr + k0 + 1] = code_k0;
                                }
                                ++k0;
                            }
                            // Saves the advanced code cursor, so the next operand writing to this
                            // element appends after these atoms.
                            if (has_code)
                                thetmp[(int)(tmp + idx)] = code_k0;
                            // Advances the element's nonzero cursor by the entries just written.
                            rintw[(int)(rptr + idx)] += nnzi_to - nnzi_from;
                        }
                    }
                    else
                    {
                        for (int j = 0, je = NELEM[i]; j < je; ++j)
                        {
                            int nnzi_from = intw[PTR_BASE[i] + j];
                            int nnzi_to = intw[PTR_BASE[i] + j + 1];

                            // A dense operand's element j is result element j.
                            int idx = j;
                            int k0 = rintw[rptr + idx];
                            int code_k0 = has_code ? thetmp[tmp + idx] : -10000;

                            for (int nzi = nnzi_from; nzi < nnzi_to; ++nzi)
                            {
                                rlongw[ridxs + k0] = longw[NIDXS_BASE[i] + nzi];
                                rdoublew[rcof + k0] = W[i] * doublew[COF_BASE[i] + nzi];
                                if (has_code)
                                {
                                    if (NCODEATOM[i] > 0) /* [*, W[i] ] MUL */
                                    {
                                        /* dstbase+codeoffset:dstbase+end] = src[i0:i1] */
                                        for (int m = intw[CODEPTR_BASE[i] + nzi], mN = intw[CODEPTR_BASE[i] + nzi + 1];
                                             m < mN; ++m)
                                        {
                                            rintw[rcode + code_k0] = intw[CODE_BASE[i] + m];
                                            rdoublew[rcconst + code_k0] = doublew[CCONST_BASE[i] + m];
                                            ++code_k0;
                                        }
                                        /* *  [w[i]] */
                                        rintw[rcode + code_k0] = (int)BaseExpression.OpCode.PUSH;
                                        rdoublew[rcconst + code_k0] = W[i];
                                        ++code_k0;
                                        rintw[rcode + code_k0] = (int)BaseExpression.OpCode.MUL;
                                        ++code_k0;
                                    }
                                    else
                                    {
                                        /* *  [0] */
                                        rintw[rcode + code_k0] = (int)BaseExpression.OpCode.PUSH;
                                        rdoublew[rcconst + code_k0] = 0.0;
                                        ++code_k0;
                                    }

                                    rintw[rcodeptr + k0 + 1] = code_k0;
                                }
                                ++k0;
                            }
                            if (has_code)
                                thetmp[tmp + idx] = code_k0;
                            rintw[rptr + idx] += nnzi_to - nnzi_from;
                        }
                    }
                }

                /* shift back */
                for (int k = 0, m = result_nelem; k < m; ++k)
                    rintw[rptr + result_nelem - k] = rintw[rptr + result_nelem - k - 1];
                // Each cursor now holds its element's end, which is the next element's start, so
                // the entries shift up by one and entry 0 is reset. Example: counts [3,1] give
                // [0,3,4], the scatter leaves [3,4,4], and the shift restores [0,3,4].
                rintw[rptr] = 0;
            }
            else
            {
                /* sparse output,
                 * for each operand store the index pointer in temp array
                 */
                bool eos = false;
                // p[k] is operand k's next unread element. i_from, nzi and cdst are the write
                // positions for result elements, nonzeros and code atoms.
                int[] p = new int[num];
                int i_from = 0, nzi = 0, cdst = 0;
                while (!eos)
                {
                    /* find next */
                    long next = -1;
                    for (int k = 0, m = num; k < m; ++k)
                    {
                        if (p[k] < NELEM[k] && (next < 0 || longw[SPBEG_BASE[k] + p[k]] < next))
                            next = longw[SPBEG_BASE[k] + p[k]];
                    }
                    if (next >= 0)
                    {
                        /* find files with the matching element, write */
                        for (int k = 0, m = num; k < m; ++k)
                        {
                            // Every operand whose head index equals next contributes its nonzeros
                            // to this one result element, in operand order, and then advances.
                            if (p[k] < NELEM[k] && next == longw[SPBEG_BASE[k] + p[k]])
                            {
                                int nnz_from = intw[PTR_BASE[k] + p[k]];
                                int nnz_to = intw[PTR_BASE[k] + p[k] + 1];
                                for (int z = nnz_from; z < nnz_to; ++z)
                                {
                                    rlongw[ridxs + nzi] = longw[NIDXS_BASE[k] + z];
                                    rdoublew[rcof + nzi] = W[k] * doublew[COF_BASE[k] + z];
                                    if (has_code)
                                    {
                                        if (NCODEATOM[k] > 0) /* [*, W[k]] MUL */
                                        {
                                            /* dstbase+codeoffset:dstbase+end] = src[i0:i1] */
                                            for (int m2 = intw[CODEPTR_BASE[k] + z], mN = intw[CODEPTR_BASE[k] + z + 1];
                                                 m2 < mN; ++m2)
                                            {
                                                rintw[rcode + cdst] = intw[CODE_BASE[k] + m2];
                                                rdoublew[rcconst + cdst] = doublew[CCONST_BASE[k] + m2];

                                                ++cdst;
                                            }

                                            /* *  [w[k]] */
                                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                            rdoublew[rcconst + cdst] = W[k];
                                            ++cdst;
                                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.MUL;

                                            ++cdst;
                                        }
                                        else
                                        {
                                            /* *  [0] */
                                            rintw[rcode + cdst] = (int)BaseExpression.OpCode.PUSH;
                                            rdoublew[rcconst + cdst] = 0.0;
                                            ++cdst;
                                        }
                                        rintw[rcodeptr + nzi + 1] = cdst;
                                    }
                                    ++nzi;
                                }
                                ++p[k];
                            }
                        }
                        // Closes the element and stores its index; indexes come out ascending
                        // because next is always the smallest remaining head.
                        rintw[rptr + i_from + 1] = nzi;
                        rlongw[rspbeg + i_from] = next;
                    }
                    else eos = true;

                    ++i_from;
                }
            }

            // xs held only the code-offset scratch for the dense pass, and it is cleared once the
            // result is written.
            xs.Clear();
        }

        public override bool Compress_when_caching()
        {
            return true;
        }

        public override string ToString()
        {
            // Renders as ExprWSum([e0,e1,...]) from the operands' strings; the weights are not
            // shown.
            StringBuffer buf = new evnerel.fusion.Utils.StringBuffer().A("ExprWSum([");
            buf.A(Es[0].ToString());
            for (int i = 1, ie = Es.Length; i < ie; ++i)
                buf.A(",").A(Es[i].ToString());
            buf.A("])");
            return buf.ToString();
        }
    }
}
