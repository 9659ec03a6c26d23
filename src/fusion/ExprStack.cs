/*
 * Concatenates expressions along dimension Dim, or along a new trailing axis when Dim equals their
 * dimension count. The constructor copies the argument array and derives the result shape through
 * Getshape. Eval evaluates each argument onto the work stack, pops them in argument order,
 * re-checks their shapes, and writes the combined elements, terms and code atoms to the result
 * stack. Dense arguments are interleaved block by block into a dense result. Otherwise, each
 * element's result position is computed, and elements are either appended per argument (Dim 0) or
 * radix-sorted by position.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
    public sealed class ExprStack : BaseExpression
    {
        private int Dim;

        private Expression[] Exprs;

        /// <summary>
        /// The array is copied, so later changes to the caller's array do not reach Exprs. Getshape
        /// rejects an empty list.
        /// </summary>
        public ExprStack(Expression[] exprs, int dim)
            : base(BaseExpression.ModelFrom(exprs), Getshape(exprs,dim))
        {
            Exprs = new Expression[exprs.Length];
            for (int i = 0; i < exprs.Length; ++i)
                Exprs[i] = exprs[i];
            Dim = dim;
        }

        #region private

        public override void Eval(WorkStack rs,
                                  WorkStack ws,
                                  WorkStack xs,
                                  bool cache_eval)
        {
            int nargs = Exprs.Length;
            // A single argument already is the stacked result, so it is evaluated straight into
            // rs.
            if (nargs == 1)
            {
                Exprs[0].Recursive_eval(rs, ws, xs, cache_eval);
                return;
            }

            // Arguments are pushed onto ws in reverse, so the pops below yield argument 0 first.
            for (int iarg = 0; iarg < nargs; ++iarg)
            {
                Exprs[nargs-iarg-1].Recursive_eval(ws, rs, xs, cache_eval);
            }

            // Per-argument layout is saved at each pop, so all arguments can be read together
            // afterwards.
            int[] nd     = new int[nargs];
            int[] shb    = new int[nargs];
            int[] nelem  = new int[nargs];
            int[] nnz    = new int[nargs];
            int[] ncode  = new int[nargs];
            int[] hassp  = new int[nargs];
            int[] ptrb   = new int[nargs];
            int[] spb    = new int[nargs];
            int[] idxsb  = new int[nargs];
            int[] cofb   = new int[nargs];
            int[] codeb  = new int[nargs];
            int[] codeptrb  = new int[nargs];
            int[] cconstb   = new int[nargs];


            for (int iarg = 0; iarg < nargs; ++iarg)
            {
                ws.Pop_expr();

                nd[iarg]    = ws.Nd;
                shb[iarg]   = ws.Shape_base;
                nelem[iarg] = ws.Nelem;
                nnz[iarg]   = ws.Nnz;
                ncode[iarg] = ws.Ncodeatom;
                hassp[iarg] = ws.Hassp ? 1 : 0;
                ptrb[iarg]  = ws.Ptr_base;
                spb[iarg]   = ws.Sp_base;
                idxsb[iarg] = ws.Nidxs_base;
                cofb[iarg]  = ws.Cof_base;
                codeb[iarg] = ws.Code_base;
                codeptrb[iarg]   = ws.Codeptr_base;
                cconstb[iarg]    = ws.Cconst_base;
            }


            int[]    wi = ws.I32; // Default stack, integer values
            long[]   wl = ws.I64; // Default stack, long values
            double[] wd = ws.F64; // Default stack, double values

            int nd0   = nd[0];
            int shb0  = shb[0];
            bool allDense = hassp[0] == 0;

            {
                // Compares each argument's sizes with the first argument's in every dimension
                // except Dim, and records whether all arguments are dense. After the first
                // mismatch, the remaining comparisons are skipped.
                bool mismatch_dims = false;
                
                // check that non-stacking dimensions match
                for (int iarg = 1; iarg < nargs; ++iarg)
                {
                    mismatch_dims |= (Dim != iarg) && nd[iarg] != nd0;
                    if (!mismatch_dims)
                    {
                        for (int id = 0; id < Dim; ++id)
                            mismatch_dims |= wi[shb0 + id] != wi[shb[iarg] + id];
                    }
                    if (!mismatch_dims)
                    {
                        for (int id = Dim + 1; id < nd0; ++id)
                            mismatch_dims |= wi[shb0 + id] != wi[shb[iarg] + id];
                    }

                    allDense = allDense && hassp[iarg] == 0;
                }
                if (mismatch_dims)
                    throw new DimensionError("Mismatching expression dimensions");
            }

            // compute stacking dimension
            int stackdim = 0;
            // The stacked size is the sum of the sizes along Dim; for example, sizes 2 and 1 give
            // 3. When Dim is past the last axis, each argument adds one slice, so the size is
            // nargs.
            if (Dim < nd0)
            {
                for (int i = 0; i < nargs; ++i)
                    stackdim += wi[shb[i] + Dim];
            }
            else
                stackdim = nargs;

            int resND = Dim < nd0 ? nd0 : nd0 + 1;

            // A new axis is added only when Dim is not an existing axis. The result must agree
            // with the shape fixed at construction.
            if (resND != GetND())
                throw new UnexpectedError("Internal: Mismatching dimensions");


            // count output dimensions
            int numelem = 0; // number of sparse non-zeros
            int numnz = 0;
            int numcodeatom = 0;
            bool have_constterms = false;

            for (int iarg = 0; iarg < nargs; ++iarg)
                have_constterms = have_constterms || ncode[iarg] > 0;
            for (int iarg = 0; iarg < nargs; ++iarg)
                numnz += nnz[iarg];
            for (int iarg = 0; iarg < nargs; ++iarg)
                numelem += nelem[iarg];
            // When any argument has code atoms, every result term needs a code range. Arguments
            // with code contribute their atom count, and those without contribute one filler atom
            // per term, so numcodeatom is exact.
            if (have_constterms)
                for (int iarg = 0; iarg < nargs; ++iarg)
                    numcodeatom += ncode[iarg] > 0 ? ncode[iarg] : nnz[iarg];

            // Row-major split around Dim. nd0block is the product of the sizes before Dim. xsiz[i]
            // is argument i's size along Dim (1 for a new axis). xsizptr[i] is where its slices
            // start in the stacked axis; for example, xsiz [2,1] gives xsizptr [0,2]. mulblock is
            // the product of the sizes after Dim.
            int nd0block = 1;
            for (int id = 0; id < Dim; ++id) nd0block *= wi[shb0 + id];

            int[] xsiz = new int[nargs];
            for (int iarg = 0; iarg < nargs; ++iarg)
                xsiz[iarg] = Dim < nd0 ? wi[shb[iarg] + Dim] : 1;

            int[] xsizptr = new int[nargs];
            xsizptr[0] = 0;
            for (int iarg = 1; iarg < nargs; ++iarg)
                xsizptr[iarg] = xsizptr[iarg - 1] + (int)xsiz[iarg - 1];

            int mulblock = 1;
            for (int id = Dim + 1; id < nd0; ++id) mulblock *= wi[shb0 + id];


            // The result is dense and is filled in result order: outer block, then each argument's
            // slices, then inner positions. For A [2,2] and B [2,1] on Dim 1, the order is A(0,0),
            // A(0,1), B(0,0), A(1,0), A(1,1), B(1,0).
            if (allDense)
            {
                // if input expressions are not sparse, part can output dense

                rs.Alloc_expr(resND, numelem, numnz, false, numcodeatom);

                int res_ptrb  = rs.Ptr_base;
                int res_shb   = rs.Shape_base;
                int res_idxsb = rs.Nidxs_base;
                int res_cofb  = rs.Cof_base;
                int res_codeb = rs.Code_base;
                int res_codeptrb = rs.Codeptr_base;
                int res_cconstb = rs.Cconst_base;

                int[] WI = rs.I32;
                long[] WL = rs.I64;
                double[] WD = rs.F64;

                {
                    if (numcodeatom > 0)
                        xs.Alloci32(numelem+1);
                    // set up shape
                    for (int id = 0; id < Dim; ++id)
                        WI[res_shb + id] = wi[shb0 + id];
                    WI[res_shb + Dim] = stackdim;
                    for (int id = Dim + 1; id < nd0; ++id)
                        WI[res_shb + id] = wi[shb0 + id];

                    int nidx = 0;
                    int nz = 0;
                    int nee = 0;
                    WI[res_ptrb] = 0;
                    if (have_constterms)
                        WI[res_codeptrb] = 0;
                    for (int id = 0; id < nd0block; ++id)
                    {
                        for (int iarg = 0; iarg < nargs; ++iarg)
                        {
                            for (int iid = 0; iid < xsiz[iarg]; ++iid)
                            {
                                for (int imulid = 0; imulid < mulblock; ++imulid)
                                {
                                    // ksiz is the element's row-major index within argument iarg.
                                    // A dense argument lets it index ptr directly.
                                    int ksiz = (int)(id * xsiz[iarg] * mulblock + iid * mulblock + imulid);
                                    for (int p = wi[ptrb[iarg] + ksiz],
                                             pend = wi[ptrb[iarg] + ksiz + 1]; p < pend; ++p)
                                    {
                                        WL[res_idxsb + nee] = wl[idxsb[iarg] + p];
                                        WD[res_cofb + nee] = wd[cofb[iarg] + p];

                                        // Arguments with code copy their own atoms. Otherwise,
                                        // when any argument has code, each term gets one atom of
                                        // kind 2 with constant 0.0, so every result term owns a
                                        // code range.
                                        if (ncode[iarg] > 0)
                                        {
                                            for (int pp = wi[codeptrb[iarg] + p], pend1 = wi[codeptrb[iarg] + p + 1];
                                                    pp < pend1;
                                                    ++pp)
                                            {
                                                WI[res_codeb + nz] = wi[codeb[iarg] + pp];
                                                WD[res_cconstb + nz] = wd[cconstb[iarg] + pp];
                                                ++nz;
                                            }
                                            WI[res_codeptrb + nee + 1] = nz;
                                        }
                                        else if (have_constterms)
                                        {
                                            WI[res_codeb + nz] = 2;
                                            WD[res_cconstb + nz] = 0.0;
                                            ++nz;
                                            WI[res_codeptrb + nee + 1] = nz;
                                        }
                                        ++nee;
                                    }
                                    // Each position closes a result element even if it has no
                                    // terms, which keeps the result dense.
                                    WI[res_ptrb + nidx + 1] = nee;
                                    ++nidx;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // the result needs a sparsity pattern if it holds fewer elements than its full size
                int ressize = 1;
                for (int id = 0; id < Dim; ++id)
                    ressize *= wi[shb0 + id];
                ressize *= stackdim;
                for (int id = Dim + 1; id < nd0; ++id)
                    ressize *= wi[shb0 + id];
                // If the element count equals the full size, every position is present and no
                // pattern is stored.
                bool ressparse = numelem < ressize;

                rs.Alloc_expr(resND, numelem, numnz, ressparse, numcodeatom);

                int res_ptrb  = rs.Ptr_base;
                int res_idxsb = rs.Nidxs_base;
                // Positions are still computed when the result is dense. They go into a scratch
                // i64 block on rs, allocated after the expression so that it can be popped at the
                // end.
                int res_spb   = ressparse ? rs.Sp_base : rs.Alloci64(numelem);
                int res_cofb  = rs.Cof_base;
                int res_codeb = rs.Code_base;
                int res_codeptrb = rs.Codeptr_base;
                int res_cconstb = rs.Cconst_base;
                int res_shb   = rs.Shape_base;

                // Copies the first argument's shape, then sets the stacking axis. When Dim equals
                // nd0, this writes the new trailing axis.
                for (int i = 0; i < nd0; ++i) rs.I32[res_shb + i] = wi[shb0 + i];
                rs.I32[res_shb + Dim] = stackdim;

                int[] RI = rs.I32;
                long[] RL = rs.I64;
                double[] RD = rs.F64;

                // Stacking on axis 0 keeps row-major order: each argument's elements follow in
                // turn, with positions shifted by the total size of the earlier arguments. For A
                // [2,3] then B [1,3], B's position 1 becomes 6+1 = 7.
                if (Dim == 0)
                {
                    int ptr = 0;
                    int numelemcur = 0;
                    int ielem = 0;
                    long spoffset = 0;

                    RI[res_ptrb] = 0;
                    if (numcodeatom > 0)
                        RI[res_codeptrb] = 0;
                    for (int iarg = 0; iarg < nargs; ++iarg)
                    {
                        for (int iid = 0; iid < nelem[iarg]; ++iid)
                        {
                            for (int p = wi[ptrb[iarg] + iid], pend = wi[ptrb[iarg] + iid + 1];
                                     p < pend; ++p)
                            {
                                RL[res_idxsb + numelemcur] = wl[idxsb[iarg] + p];
                                RD[res_cofb + numelemcur] = wd[cofb[iarg] + p];

                                if (ncode[iarg] > 0)
                                {
                                    for (int pp = wi[codeptrb[iarg] + p],
                                             ppend = wi[codeptrb[iarg] + p + 1];
                                            pp < ppend;
                                            ++pp)
                                    {
                                        RI[res_codeb + ptr] = wi[codeb[iarg] + pp];
                                        RD[res_cconstb + ptr] = wd[cconstb[iarg] + pp];
                                        ++ptr;
                                    }
                                    RI[res_codeptrb + numelemcur + 1] = ptr;
                                }
                                else if (numcodeatom > 0)
                                {
                                    RI[res_codeb + ptr] = 2;
                                    RD[res_cconstb + ptr] = 0.0;
                                    ++ptr;
                                    RI[res_codeptrb + numelemcur + 1] = ptr;
                                }

                                ++numelemcur;
                            }
                            RI[res_ptrb + ielem + 1] = numelemcur;
                            // A dense argument's position is its element index.
                            if (hassp[iarg] != 0)
                                RL[res_spb + ielem] = spoffset + wl[spb[iarg] + iid];
                            else
                                RL[res_spb + ielem] = spoffset + iid;
                            ++ielem;
                        }

                        long argsize = 1;
                        for (int id = 0; id < nd0; ++id)
                            argsize *= wi[shb[iarg] + id];
                        spoffset += argsize;
                    }
                }
                else
                {
                    // n is the largest result axis size, which bounds the counting-sort buckets.
                    int n = 0;
                    for (int i = 0; i < resND; ++i)
                    {
                        if (n < RI[res_shb + i])
                            n = RI[res_shb + i];
                    }

                    // Scratch space on xs holds each entry's result position, its source argument
                    // and element, two permutation buffers, and the bucket counts.
                    int spsortptr = xs.Alloci64(numelem);
                    int isortpermbuf0 = xs.Alloci32(numelem);
                    int isortpermbuf1 = xs.Alloci32(numelem);
                    int iaccwork = xs.Alloci32(numelem);
                    int iinvperm = xs.Alloci32(numelem);
                    int iinvaccwork = xs.Alloci32(n + 1);

                    int[] WI = xs.I32;
                    long[] WL = xs.I64;

                    // compute the linear index of each element in the result
                    int nidxs = 0;
                    for (int iarg = 0; iarg < nargs; ++iarg)
                    {
                        int blksiz = xsiz[iarg] * mulblock;
                        int blksiz1 = mulblock;
                        for (int iid = 0; iid < nelem[iarg]; ++iid)
                        {
                            // Splits the position into outer block, index along Dim and inner
                            // offset, then rebuilds it in the result with the argument's slice
                            // offset. For A [2,2] and B [2,1] on Dim 1, B's position 1 gives block
                            // 1, k 0 and inner 0, so (1*3+0+2)*1+0 = 5, which is result entry
                            // (1,2).
                            long spidx = hassp[iarg] != 0 ? wl[spb[iarg] + iid] : iid;
                            long haveblk = spidx / blksiz;
                            long havek = spidx / blksiz1 % xsiz[iarg];
                            long havemul = spidx % mulblock;

                            WL[spsortptr + nidxs] = (haveblk * stackdim + havek + xsizptr[iarg]) * mulblock + havemul;

                            WI[isortpermbuf0 + nidxs] = iarg;
                            WI[isortpermbuf1 + nidxs] = iid;
                            ++nidxs;
                        }
                    }

                    // sort the elements by their linear index
                    long[] place = new long[resND];
                    // place holds the result's row-major strides. Digit di of a position is
                    // position / place[di] % size[di].
                    place[resND - 1] = 1;
                    for (int i = 1; i < resND; ++i)
                        place[resND - 1 - i] = place[resND - i] * RI[res_shb + resND - i];

                    for (int iid = 0; iid < numelem; ++iid)
                        WI[iaccwork + iid] = iid;

                    // Least-significant-digit radix sort: one stable counting sort per axis, last
                    // axis first, leaves iaccwork in ascending position order. Each pass counts
                    // keys, turns the counts into start offsets, scatters the entries into
                    // iinvperm, and then swaps the two buffers.
                    for (int ikd = 0; ikd < resND; ++ikd)
                    {
                        int di = resND - ikd - 1;

                        int xsizd = RI[res_shb + di];
                        for (int i = 0; i < xsizd + 1; ++i)
                            WI[iinvaccwork + i] = 0;

                        for (int iid = 0; iid < numelem; ++iid)
                        {
                            int oid = WI[iaccwork + iid];
                            long key = WL[spsortptr + oid] / place[di] % xsizd;
                            WI[iinvaccwork + key + 1]++;
                        }
                        for (int i = 0; i < xsizd; ++i)
                            WI[iinvaccwork + i + 1] += WI[iinvaccwork + i];
                        for (int iid = 0; iid < numelem; ++iid)
                        {
                            int oid = WI[iaccwork + iid];
                            long key = WL[spsortptr + oid] / place[di] % xsizd;

                            WI[iinvperm + WI[iinvaccwork + key]] = oid;
                            WI[iinvaccwork + key]++;
                        }

                        // swap pointers
                        int tmparraytmp = iaccwork;
                        iaccwork = iinvperm;
                        iinvperm = tmparraytmp;
                    }

                    int ptr = 0;
                    int numelemcur = 0;

                    RI[res_ptrb] = 0;
                    if (numcodeatom > 0)
                        RI[res_codeptrb] = 0;
                    // Terms are copied in sorted order with the same code-atom rules as the dense
                    // path. Each element records its result position.
                    for (int iide = 0; iide < numelem; ++iide)
                    {
                        int oid = WI[iaccwork + iide];
                        int iarg = WI[isortpermbuf0 + oid];
                        int iid = WI[isortpermbuf1 + oid];
                        for (int p = wi[ptrb[iarg] + iid], pend = wi[ptrb[iarg] + iid + 1];
                                 p < pend; ++p)
                        {
                            RL[res_idxsb + numelemcur] = wl[idxsb[iarg] + p];
                            RD[res_cofb + numelemcur] = wd[cofb[iarg] + p];

                            if (ncode[iarg] > 0)
                            {
                                for (int pp = wi[codeptrb[iarg] + p],
                                         ppend = wi[codeptrb[iarg] + p + 1];
                                        pp < ppend;
                                        ++pp)
                                {
                                    RI[res_codeb + ptr] = wi[codeb[iarg] + pp];
                                    RD[res_cconstb + ptr] = wd[cconstb[iarg] + pp];
                                    ++ptr;
                                }
                                RI[res_codeptrb + numelemcur + 1] = ptr;
                            }
                            else if (have_constterms)
                            {
                                RI[res_codeb + ptr] = 2;
                                RD[res_cconstb + ptr] = 0.0;
                                ++ptr;
                                RI[res_codeptrb + numelemcur + 1] = ptr;
                            }

                            ++numelemcur;
                        }
                        RI[res_ptrb + iide + 1] = numelemcur;
                        RL[res_spb + iide] = WL[spsortptr + oid];
                    }
                }

                // Releases the scratch pattern block when the result stores no pattern.
                if (!ressparse)
                    rs.Popi64(numelem);
            }
        }


        #endregion




        #region statics

        /// <summary>
        /// All arguments need the same dimension count and equal sizes off Dim. If Dim equals that
        /// count, an axis of size nargs is appended. Otherwise the sizes along Dim are summed; for
        /// example, [2,2] and [2,1] on Dim 1 give [2,3]. A single argument keeps its own shape.
        /// </summary>
        private static int[] Getshape(Expression[] es, int dim)
        {
            if (es.Length == 0)
                throw new LengthError("Cannot stack empty list");
            else if (es.Length == 1)
                return es[0].GetShape();
            else
            {
                int[][] shapes = new int[es.Length][];
                for (int i = 0; i < es.Length; ++i)
                    shapes[i] = es[i].GetShape();
                int[] refshape = shapes[0];
                int nd = refshape.Length;

                for (int i = 1; i < shapes.Length; ++i)
                {
                    if (nd != shapes[i].Length)
                        throw new DimensionError("Mismatching expression dimensions");
                    for (int k = 0; k < dim; ++k)
                        if (refshape[k] != shapes[i][k])
                            throw new DimensionError("mismatching expression dimensions");
                    for (int k = dim + 1; k < nd; ++k)
                        if (refshape[k] != shapes[i][k])
                            throw new DimensionError("mismatching expression dimensions");
                }

                if (dim == nd)
                {
                    int[] newshape = new int[nd + 1];
                    for (int k = 0; k < nd; ++k)
                        newshape[k] = refshape[k];
                    newshape[nd] = shapes.Length;
                    return newshape;
                }
                else
                {
                    int[] newshape = refshape;
                    for (int i = 1; i < shapes.Length; ++i)
                        newshape[dim] += shapes[i][dim];
                    return newshape;
                }
            }
        }

        /// <summary>
        /// Lists Dim and each argument's text. Exprs[0] exists because an empty list is rejected at
        /// construction.
        /// </summary>
        public override string ToString()
        {
            StringBuffer s = new StringBuffer().A("ExprStack(dim=").A(Dim).A(",[").A(Exprs[0].ToString());
            for (int i = 1; i < Exprs.Length; ++i)
                s.A(",").A(Exprs[i].ToString());
            s.A("])");
            return s.ToString();
        }

        #endregion
    }
}
