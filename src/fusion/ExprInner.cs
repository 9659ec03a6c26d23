/*
 * Builds a scalar expression that is the weighted sum of selected elements of another expression.
 * Each selected element, addressed by a strictly increasing flattened subscript, is scaled by its
 * matching coefficient, and every resulting term is gathered into one element. The constructors
 * reduce the three ways of giving the selection to one subscript array and validate it. Eval
 * evaluates the operand onto the work stack, matches its elements against the subscripts, and
 * writes one dense element onto the result stack.
 */
using System;


namespace evnerel.fusion
{
    public sealed class ExprInner : BaseExpression
    {
        /// <summary>
        /// Vsub and Vcof are parallel arrays: Vcof[i] weights the operand element at flattened
        /// position Vsub[i].
        /// </summary>
        private double[] Vcof;
        private long[] Vsub;
        private Expression Expr;

        /// <summary>
        /// The lengths must agree, and the subscripts must be strictly increasing, so duplicates
        /// are rejected. Each subscript must lie in [0, nele). Eval's merge walk relies on this
        /// ordering.
        /// </summary>
        public ExprInner(Expression expr3, long[] vsub3, double[] vcof3)
            : base(expr3.GetModel(), new int[] { })
        {
            this.Expr = expr3;
            Vsub = vsub3;
            Vcof = vcof3;
            if (vsub3.Length != vcof3.Length)
                throw new LengthError("Mismatching lengths of vcof and vsub");

            long nele = Set.Size(expr3.GetShape());

            bool misordered, outofbounds;
            misordered = outofbounds = false;
            for (int i = 1; i < vsub3.Length; ++i) if (vsub3[i] <= vsub3[i - 1]) misordered = true;
            // Because the subscripts are ordered, only the first and last need a bounds check. An
            // empty selection passes and yields a scalar with no terms.
            if (vsub3.Length != 0 && (vsub3[0] < 0 || vsub3[vsub3.Length - 1] >= nele)) outofbounds = true;

            if (misordered)
                throw new IndexError("Unordered coefficcient subscripts");
            if (outofbounds)
                throw new IndexError("Coefficient subscript out of bounds");
        }

        /// <summary>
        /// Dense form: coefficient i weights element i, so the operand must be one-dimensional with
        /// exactly vcof2.Length elements. This check runs after the delegated constructor's checks.
        /// </summary>
        public ExprInner(Expression expr2, double[] vcof2)
            : this(expr2, Range(vcof2.Length), vcof2)
        {
            int[] dim2 = expr2.GetShape();
            if (dim2.Length != 1 || dim2[0] != vcof2.Length)
                throw new DimensionError("Mismatching dimensions of operands");
        }

        /// <summary>
        /// Each row of vsub1 is one subscript tuple, flattened row-major against the operand's
        /// shape before validation.
        /// </summary>
        public ExprInner(Expression expr1, int[,] vsub1, double[] vcof1)
            : this(expr1, Convert(expr1.GetShape(), vsub1), vcof1)
        {

        }

        /// <summary>
        /// Returns 0..n-1. A negative n gives an empty array.
        /// </summary>
        private static long[] Range(int n)
        {
            long[] r = new long[n > 0 ? n : 0];
            for (int i = 0; i < n; ++i)
                r[i] = i;
            return r;
        }

        /// <summary>
        /// Flattens tuples in row-major order, where increment[d] is the product of the sizes after
        /// d. For shape [2,3], increment is [3,1], so tuple (1,2) becomes 1*3+2 = 5.
        /// </summary>
        private static long[] Convert(int[] shape, int[,] vsub)
        {
            int nd = shape.Length;
            long[] increment = new long[nd];

            increment[nd - 1] = 1;
            for (int d = 1; d < nd; ++d)
                increment[nd - d - 1] = increment[nd - d] * shape[nd - d];


            long[] vsubv = new long[vsub.GetLength(0)];
            for (int i = 0; i < vsub.GetLength(0); ++i)
                for (int d = 0; d < nd; ++d)
                    vsubv[i] += increment[d] * vsub[i, d];

            return vsubv;
        }


        public override void Eval(WorkStack rs,
                                 WorkStack ws,
                                 WorkStack xs,
                                 bool cache_eval)
        {
            // The operand uses ws as its result stack, so its output lands on ws and is popped to
            // expose its layout. The result then goes to rs.
            Expr.Recursive_eval(ws, rs, xs, cache_eval);

            ws.Pop_expr();

            int nelem = ws.Nelem;
            int nnz = ws.Nnz;
            int ncode = ws.Ncodeatom;
            bool hassp = ws.Hassp;
            int ptrb = ws.Ptr_base;
            int idxsb = ws.Nidxs_base;
            int spb = ws.Sp_base;
            int cofb = ws.Cof_base;
            int codeb = ws.Code_base;
            int coptrb = ws.Codeptr_base;
            int cconstb = ws.Cconst_base;

            int[] WI = ws.I32;
            long[] WL = ws.I64;
            double[] WD = ws.F64;

            int tot_elem = 0;

            // The first pass only counts terms for allocation. For a sparse operand, both the
            // stored positions WL[spb..] and Vsub are ascending, so a merge walk finds the
            // matches. For example, pattern [1,4,7] and Vsub [4,7,9] match 4 and 7, while 1 and 9
            // contribute nothing.
            if (hassp)
            {
                int ibl = 0, il = 0;
                while (il < Vsub.Length && ibl < nelem)
                {
                    if (WL[spb + ibl] < Vsub[il])
                    {
                        ++ibl;
                    }
                    else if (WL[spb + ibl] > Vsub[il])
                    {
                        ++il;
                    }
                    else
                    {
                        tot_elem += WI[ptrb + ibl + 1] - WI[ptrb + ibl];
                        ++il; ++ibl;
                    }
                }
            }
            else
            {
                // A dense operand stores every element, so each subscript indexes ptr directly.
                for (int i = 0; i < Vsub.Length; ++i)
                    tot_elem += WI[ptrb + Vsub[i] + 1] - WI[ptrb + Vsub[i]];
            }

            // save result
            int extracodeatoms = ncode > 0 ? ncode + 2 * nnz : 0;

            // The result has zero dimensions and one element holding all tot_elem terms. When code
            // atoms exist, extracodeatoms reserves the operand's full atom count plus two atoms
            // per operand term. That is at least what the selected terms need.
            rs.Alloc_expr(0, 1, tot_elem, false, extracodeatoms);

            int rptrb = rs.Ptr_base;
            int ridxsb = rs.Nidxs_base;
            int rcofb = rs.Cof_base;
            int rcodeb = rs.Code_base;
            int rcoptrb = rs.Codeptr_base;
            int rcconstb = rs.Cconst_base;

            int[] RI = rs.I32;
            long[] RL = rs.I64;
            double[] RD = rs.F64;

            RI[rptrb] = 0;
            RI[rptrb + 1] = tot_elem;
            if (extracodeatoms > 0)
                RI[rcoptrb] = 0;


            int nee = 0;
            int nidx = 0;

            // This pass repeats the counting walk, so it writes exactly tot_elem terms.
            if (hassp)
            {
                int ibl = 0, il = 0;
                while (il < Vsub.Length && ibl < nelem)
                {
                    if (WL[spb + ibl] < Vsub[il])
                    {
                        ++ibl;
                    }
                    else if (WL[spb + ibl] > Vsub[il])
                    {
                        ++il;
                    }
                    else
                    {
                        int p = WI[ptrb + ibl];
                        int pend = WI[ptrb + ibl + 1];
                        for (; p < pend; ++p)
                        {
                            RL[ridxsb + nidx] = WL[idxsb + p];
                            RD[rcofb + nidx] = Vcof[il] * WD[cofb + p];

                            // Each copied term keeps its own atoms, followed by an atom of kind 2
                            // holding the weight and an atom of kind 5. coptr records the running
                            // end, so term nidx owns atoms [coptr[nidx], coptr[nidx+1]).
                            if (extracodeatoms > 0)
                            {
                                for (int j = WI[coptrb + p]; j < WI[coptrb + p + 1]; ++j)
                                {
                                    RI[rcodeb + nee] = WI[codeb + j];
                                    RD[rcconstb + nee] = WD[cconstb + j];
                                    ++nee;
                                }

                                RI[rcodeb + nee] = 2;
                                RD[rcconstb + nee] = Vcof[il];
                                ++nee;

                                RI[rcodeb + nee] = 5;
                                ++nee;

                                RI[rcoptrb + nidx + 1] = nee;
                            }
                            ++nidx;
                        }

                        ++il;
                        ++ibl;
                    }
                }
            }
            else
            {
                // Dense operand: the same copying, with Vcof[i] paired directly to Vsub[i].
                for (int i = 0; i < Vsub.Length; ++i)
                {
                    int p = WI[ptrb + Vsub[i]];
                    int pend = WI[ptrb + Vsub[i] + 1];
                    for (; p < pend; ++p)
                    {
                        RL[ridxsb + nidx] = WL[idxsb + p];
                        RD[rcofb + nidx] = Vcof[i] * WD[cofb + p];

                        if (extracodeatoms > 0)
                        {
                            for (int j = WI[coptrb + p]; j < WI[coptrb + p + 1]; ++j)
                            {
                                RI[rcodeb + nee] = WI[codeb + j];
                                RD[rcconstb + nee] = WD[cconstb + j];
                                ++nee;
                            }

                            RI[rcodeb + nee] = 2;
                            RD[rcconstb + nee] = Vcof[i];
                            ++nee;

                            RI[rcodeb + nee] = 5;
                            ++nee;

                            RI[rcoptrb + nidx + 1] = nee;
                        }
                        ++nidx;
                    }
                }
            }
        }




        public override string ToString()
        {
            return "ExprInner()";
        }
    }
}
