/*
 * Evaluates a wrapped expression and rewrites its result so that, within each element, entries
 * sharing a variable index become one entry with the summed coefficient. Eval runs the child with
 * the two result stacks swapped, so the child's output lands on ws. Eval_continue then pops it and
 * pushes the compressed form onto rs, using xs as scratch and clearing it at the end. If every
 * element already has strictly increasing indices and nothing needs dropping, the data is copied
 * as is. Otherwise Arg_sort orders each element's entries by index, and two passes over that order
 * first count and then write the merged entries.
 */
namespace evnerel
{
    namespace fusion
    {
        public sealed class ExprCompress : BaseExpression
        {
            /// <summary>
            /// The child expression being compressed; model and shape are taken from it, so the
            /// result keeps the child's shape.
            /// </summary>
            private Expression Expr;
            public ExprCompress(Expression expr) : base(expr.GetModel(), expr.GetShape())
            {
                Expr = expr;
            }
            /// <summary>
            /// Writes into xs at offset perm, for each element i (entries ptr[i] to ptr[i+1] in
            /// ws), that element's absolute entry positions reordered so their nidxs values ascend;
            /// equal values keep their original order. Each element is sorted on its own. Ranges of
            /// 0, 1 or 2 entries are handled directly. Larger ones use a counting sort when the
            /// index span is no wider than the entry count, and a bottom-up merge sort otherwise.
            /// nnz is not read.
            /// </summary>
            public static void Arg_sort(WorkStack ws, WorkStack xs, int perm, int nelem, int nnz, int ptr, int nidxs)
            {
                // maxelems becomes the entry count of the longest element and sizes the shared
                // scratch below.
                int maxelems = 0;
                int[] ws_i32 = ws.I32;
                for (int i = 0, _i_ub = nelem; i < _i_ub; ++i)
                    if (ws_i32[ptr + i + 1] - ws_i32[ptr + i] > maxelems)
                        maxelems = ws_i32[ptr + i + 1] - ws_i32[ptr + i];
                // One scratch block of 2*maxelems ints serves both the counting table (at most
                // nelm+1 slots) and the merge sort's two nelm-sized buffers. When no element has
                // more than 2 entries, the branch that reads unary_ranks never runs, so the
                // placeholder offset is never used.
                int unary_ranks = maxelems > 2 ? xs.Alloci32(2 * maxelems) : 99999;

                int[] xs_i32 = xs.I32;
                ws_i32 = ws.I32;
                long[] ws_i64 = ws.I64;
                for (int i = 0, _i_ub = nelem; i < _i_ub; ++i)
                {
                    int beg = ws_i32[ptr + i];
                    int end = ws_i32[ptr + i + 1];
                    int nelm = end - beg;

                    if (nelm == 0)
                        continue;
                    else if (nelm == 1)
                        xs_i32[perm + beg] = beg;
                    else if (nelm == 2)
                    {
                        // Two entries need a single comparison; using <= leaves equal indices in
                        // their original order.
                        if (ws_i64[nidxs + beg] <= ws_i64[nidxs + (beg + 1)])
                        {
                            xs_i32[perm + beg + 0] = beg + 0;
                            xs_i32[perm + beg + 1] = beg + 1;
                        }
                        else
                        {
                            xs_i32[perm + beg + 0] = beg + 1;
                            xs_i32[perm + beg + 1] = beg + 0;
                        }
                    }
                    else /* nelm >= 3 */
                    {
                        /* Determine the range of rank values */
                        long minidx = ws_i64[nidxs + beg];
                        long maxidx = ws_i64[nidxs + beg];
                        bool sorted = false;
                        // One scan finds the smallest and largest index of the element, which
                        // decide between counting sort and merge sort.
                        for (int j = beg + 1, _j_ub = end; j < _j_ub; ++j)
                        {
                            sorted = sorted && !(ws_i64[nidxs + j - 1] > ws_i64[nidxs + j]);
                            if (minidx > ws_i64[nidxs + j]) minidx = ws_i64[nidxs + j];
                            if (maxidx < ws_i64[nidxs + j]) maxidx = ws_i64[nidxs + j];
                        }

                        if (sorted)
                        {
                            for (int j = beg, _j_ub = end; j < _j_ub; ++j)
                                xs_i32[perm + j] = j;
                        }
                        else
                        {
                            // Counting sort is used when the span of possible values,
                            // maxidx-minidx+1, is at most nelm, so its table fits the scratch.
                            // Example: indices 5,3,5,4 give min 3, max 5, span 3 ≤ 4.
                            if (maxidx - minidx + 1 <= nelm)
                            {
                                /* Unary sort */
                                long idxrange = maxidx - minidx + 1;
                                // The table has idxrange+1 slots. Counts are stored one slot to
                                // the right of their value's offset, so after the prefix sum, slot
                                // v-minidx holds the number of entries smaller than v.
                                for (long k = 0, _k_ub = (idxrange + 1) - 0; k < _k_ub; ++k)
                                    xs_i32[unary_ranks + (int)k] = 0;

                                for (int j = beg, _j_ub = end; j < _j_ub; ++j)
                                    xs_i32[unary_ranks + (int)(ws_i64[nidxs + j] - minidx + 1)]++;

                                // For indices 5,3,5,4 the counts are [0,1,1,2] and the prefix sums
                                // are [0,1,2,4], so value 3 starts at slot 0, value 4 at 1 and
                                // value 5 at 2.
                                for (long k = 0, _k_ub = idxrange; k < _k_ub; ++k)
                                    xs_i32[unary_ranks + (int)(k + 1)] += xs_i32[unary_ranks + (int)k];

                                // Each entry goes to the next free slot for its value, then that
                                // slot advances; scanning j in order keeps the sort stable. For
                                // 5,3,5,4 with beg 0 this writes perm = [1,3,0,2].
                                for (int j = beg, _j_ub = end; j < _j_ub; ++j)
                                {
                                    xs_i32[perm + (int)(beg + xs_i32[unary_ranks + (int)(ws_i64[nidxs + j] - minidx)])] = j;
                                    xs_i32[unary_ranks + (int)(ws_i64[nidxs + j] - minidx)]++;
                                }
                            }
                            else
                            {
                                /* Binary sort (Merge sort) using two pre-allocated buffer spaces to avoid realloc */
                                int rpasses = 1;
                                // mrbase holds the current order as offsets relative to beg, and
                                // msbase receives the merged order. The two swap after each pass,
                                // so no copy back is needed.
                                int mrbase = unary_ranks;
                                int msbase = unary_ranks + nelm;

                                for (int j = 0, _j_ub = nelm; j < _j_ub; j++)
                                    xs_i32[mrbase + j] = j;

                                // Each pass merges neighbouring sorted runs of length rpasses into
                                // runs of twice that length, until one run covers all nelm
                                // entries.
                                while (rpasses < nelm)
                                {
                                    int nelem2 = rpasses * 2;
                                    // npairs counts run pairs whose second run is non-empty; the
                                    // increment adds a trailing pair whose second run is shorter
                                    // than rpasses. For nelm 5: rpasses 1 gives 2 pairs plus a
                                    // leftover, rpasses 2 gives 1 pair plus a leftover, and
                                    // rpasses 4 gives 0 raised to 1 pair of lengths 4 and 1.
                                    int npairs = nelm / nelem2;

                                    if (npairs * nelem2 + rpasses < nelm) npairs++;

                                    int k = 0;
                                    for (int j = 0; j < npairs; j++)
                                    {
                                        int src1 = j * nelem2;
                                        int src1end = src1 + rpasses;
                                        int src2 = src1end;
                                        int src2end = src2 + rpasses; if (src2end > nelm) src2end = nelm;

                                        while (src1 < src1end && src2 < src2end)
                                        {
                                            // Compares the nidxs values behind the two offsets;
                                            // taking from the first run on ties keeps the order
                                            // stable.
                                            if (ws_i64[nidxs + xs_i32[mrbase + src1] + beg] <= ws_i64[nidxs + xs_i32[mrbase + src2] + beg])
                                            { xs_i32[msbase + k] = xs_i32[mrbase + src1]; k++; src1++; }
                                            else
                                            { xs_i32[msbase + k] = xs_i32[mrbase + src2]; k++; src2++; }
                                        }
                                        // Only one of these two drain loops has anything left to
                                        // copy.
                                        while (src1 < src1end)
                                        { xs_i32[msbase + k] = xs_i32[mrbase + src1]; k++; src1++; }
                                        for (; src2 < src2end; ++src2)
                                        { xs_i32[msbase + k] = xs_i32[mrbase + src2]; k++; }
                                    }

                                    // A trailing run with no partner in this pass is copied
                                    // unchanged, so the target holds all nelm offsets before the
                                    // swap.
                                    if (npairs * nelem2 < nelm)
                                    {
                                        int left = npairs * nelem2;
                                        while (left < nelm)
                                        {
                                            xs_i32[msbase + k] = xs_i32[mrbase + left];
                                            left++; k++;
                                        }
                                    }

                                    int tmpbase = mrbase; mrbase = msbase; msbase = tmpbase;
                                    rpasses *= 2;
                                }

                                // After the last swap mrbase holds the final order; adding beg
                                // turns relative offsets into absolute entry positions.
                                for (int j = 0, _j_ub = nelm; j < _j_ub; j++)
                                    xs_i32[perm + beg + j] = xs_i32[mrbase + j] + beg;

                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Writes into wi32 at origperm1, for all nnz entries, positions ordered by
            /// wi64[nidxs_base + position] within each element that wi32 at ptr_base delimits.
            /// perm2 is scratch of the same size. It starts from the identity. For each element
            /// with two or more entries it runs a bottom-up merge that alternates between the two
            /// buffers, then copies that element's range back to origperm1.
            /// </summary>
            public static void Merge_sort(int origperm1, int origperm2, int nelem, int nnz, int ptr_base, int nidxs_base, int[] wi32, long[] wi64)
            {
                int perm1 = origperm1, perm2 = origperm2;
                // The identity start means elements with 0 or 1 entries keep their positions
                // unchanged.
                for (int i = 0, _i_ub = nnz; i < _i_ub; ++i) wi32[perm1 + i] = i;

                for (int i = 0, _i_ub = nelem; i < _i_ub; ++i)
                {
                    // Reset for each element so every element starts reading from origperm1;
                    // earlier elements only touched ranges outside this one.
                    perm1 = origperm1; perm2 = origperm2;
                    int ptrend = wi32[ptr_base + i + 1];
                    int ptrbeg = wi32[ptr_base + i];
                    if (ptrbeg + 1 < ptrend)
                    {
                        int nelm = ptrend - ptrbeg;
                        // ndoubles becomes floor(log2(nelm)), so ndoubles+1 passes with run
                        // lengths 1, 2, 4 and so on reach a run length of at least nelm. For nelm
                        // 5: ndoubles 2, and passes with run lengths 1, 2 and 4.
                        int ndoubles = 0; for (; nelm > 1; nelm /= 2) ++ndoubles;
                        nelm = ptrend - ptrbeg;

                        int passn = 1;
                        for (int j = 0, _j_ub = ndoubles + 1; j < _j_ub; j++)
                        {
                            // This is the number of run pairs whose second run has at least one
                            // entry: ceil(nelm/passn) halved and rounded down. For nelm 5 and
                            // passn 4: (5+3)/4/2 = 1.
                            int npairs = (nelm + passn - 1) / passn / 2;
                            int kx = ptrbeg;
                            for (int k = 0; k < npairs; ++k)
                            {
                                int src1 = (k) * passn * 2;
                                // end2 is clipped to the element's end. end1 stays inside the
                                // element because the pair count guarantees the first run is full.
                                int end2 = (ptrbeg + src1 + 2 * passn <= ptrend) ? (ptrbeg + src1 + 2 * passn) : (ptrend);
                                int src2 = ptrbeg + src1 + passn, end1 = ptrbeg + src1 + passn;
                                src1 += ptrbeg;

                                while (src1 < end1 && src2 < end2)
                                {
                                    if (wi64[nidxs_base + wi32[perm1 + src1]] <= wi64[nidxs_base + wi32[perm1 + src2]])
                                    { wi32[perm2 + kx] = wi32[perm1 + src1]; kx++; src1++; }
                                    else
                                    { wi32[perm2 + kx] = wi32[perm1 + src2]; kx++; src2++; }
                                }
                                while (src1 < end1)
                                { wi32[perm2 + kx] = wi32[perm1 + src1]; kx++; src1++; }
                                for (; src2 < end2; ++src2) wi32[perm2 + kx++] = wi32[perm1 + src2];
                            }

                            // Entries after the last pair (an unpaired tail run) are copied
                            // unchanged, so the target buffer holds the element's complete range.
                            for (int k = kx; k < ptrend; k++) wi32[perm2 + k] = wi32[perm1 + k];
                            // After the swap perm1 points at the latest result, which is what the
                            // copy-back reads.
                            int t; t = perm1; perm1 = perm2; perm2 = t;
                            passn *= 2;
                        }
                    }

                    // For elements with 0 or 1 entries, perm1 still equals origperm1, so this
                    // copies the range onto itself.
                    for (int k = ptrbeg; k < ptrend; k++)
                        wi32[origperm1 + k] = wi32[perm1 + k];
                }
            }

            /// <summary>
            /// Pops the child's result from ws and pushes its compressed form onto rs. The layout
            /// read is: nd shape values; nelem+1 ptr offsets delimiting each element's entries; nnz
            /// nidxs and cof values; nelem sparsity positions when hassp; and, when ncodeatom &gt;
            /// 0, nnz+1 codeptr offsets into ncodeatom code/cconst pairs. xs is cleared on return,
            /// releasing the permutation and Arg_sort's scratch.
            /// </summary>
            public void Eval_continue(WorkStack rs, WorkStack ws, WorkStack xs)
            {
                ws.Pop_expr();
                int nd = ws.Nd;
                int shape_base = ws.Shape_base;
                int nelem = ws.Nelem;
                int nnz = ws.Nnz;
                bool hassp = ws.Hassp;
                int ncodeatom = ws.Ncodeatom;
                int ptr_base = ws.Ptr_base;
                int sp_base = ws.Sp_base;
                int nidxs_base = ws.Nidxs_base;
                int cof_base = ws.Cof_base;
                int code_base = ws.Code_base;
                int codeptr_base = ws.Codeptr_base;
                int cconst_base = ws.Cconst_base;

                int[] ws_i32 = ws.I32;
                long[] ws_i64 = ws.I64;
                double[] ws_f64 = ws.F64;

                // The copy path requires indices strictly increasing inside every element, which
                // also rules out duplicates. Elements with 0 or 1 entries pass trivially because
                // the inner loop is empty.
                bool sorted_indexes_only = true;
                for (int i = 0, _i_ub = nelem; i < _i_ub; ++i)
                    for (int j = ws_i32[ptr_base + i], _j_ub = ws_i32[ptr_base + i + 1] - 1; j < _j_ub; ++j)
                        sorted_indexes_only = sorted_indexes_only && ws_i64[nidxs_base + j] < ws_i64[nidxs_base + j + 1];

                if (sorted_indexes_only)
                {
                    // With code present, an entry blocks the copy path only when its coefficient
                    // is exactly zero and its code is one atom with opcode 2 and a nonzero
                    // constant. Every other entry passes, including one with a NaN coefficient.
                    if (ncodeatom > 0)
                    {
                        for (int i = 0, _i_ub = nnz; i < _i_ub; ++i)
                            sorted_indexes_only = sorted_indexes_only && (!(ws_f64[cof_base + i] >= 0.0) || !(0.0 >= ws_f64[cof_base + i]) || (ws_i32[codeptr_base + i + 1] - ws_i32[codeptr_base + i] == 0 || (ws_i32[codeptr_base + i + 1] - ws_i32[codeptr_base + i] != 1 || (ws_i32[code_base + ws_i32[codeptr_base + i]] != 2 || ws_f64[cconst_base + ws_i32[codeptr_base + i]] <= 0.0 && ws_f64[cconst_base + ws_i32[codeptr_base + i]] >= 0.0))));
                    }
                    else
                    {
                        // Without code, any coefficient exactly zero forces the compress path so
                        // the entry can be dropped. NaN compares false both ways and counts as
                        // nonzero.
                        for (int i = 0, _i_ub = nnz; i < _i_ub; ++i)
                            sorted_indexes_only = sorted_indexes_only && (!(ws_f64[cof_base + i] <= 0.0) || !(0.0 <= ws_f64[cof_base + i]));
                    }
                }

                if (sorted_indexes_only)
                {
                    // On the copy path the result has the same sizes as the input, and every array
                    // is copied element for element.
                    rs.Alloc_expr(nd, nelem, nnz, hassp, ncodeatom);

                    int ptr_base_r = rs.Ptr_base;
                    int nidxs_base_r = rs.Nidxs_base;
                    int sp_base_r = rs.Sp_base;
                    int cof_base_r = rs.Cof_base;
                    int shape_base_r = rs.Shape_base;
                    int code_base_r = rs.Code_base;
                    int codeptr_base_r = rs.Codeptr_base;
                    int cconst_base_r = rs.Cconst_base;
                    int[] ps_i32_r = rs.I32;
                    long[] ps_i64_r = rs.I64;
                    double[] ps_f64_r = rs.F64;

                    for (int i = 0, _i_ub = nd; i < _i_ub; ++i)
                        ps_i32_r[shape_base_r + i] = ws_i32[shape_base + i];

                    for (int i = 0, _i_ub = nelem + 1; i < _i_ub; ++i)
                        ps_i32_r[ptr_base_r + i] = ws_i32[ptr_base + i];

                    for (int i = 0, _i_ub = nnz; i < _i_ub; ++i)
                        ps_i64_r[nidxs_base_r + i] = ws_i64[nidxs_base + i];

                    for (int i = 0, _i_ub = nnz; i < _i_ub; ++i)
                        ps_f64_r[cof_base_r + i] = ws_f64[cof_base + i];

                    if (hassp)
                    {
                        for (int i = 0, _i_ub = nelem; i < _i_ub; ++i)
                            ps_i64_r[sp_base_r + i] = ws_i64[sp_base + i];
                    }

                    if (ncodeatom > 0)
                    {
                        for (int i = 0, _i_ub = ncodeatom; i < _i_ub; ++i)
                            ps_i32_r[code_base_r + i] = ws_i32[code_base + i];

                        for (int i = 0, _i_ub = ncodeatom; i < _i_ub; ++i)
                            ps_f64_r[cconst_base_r + i] = ws_f64[cconst_base + i];

                        for (int i = 0, _i_ub = nnz + 1; i < _i_ub; ++i)
                            ps_i32_r[codeptr_base_r + i] = ws_i32[codeptr_base + i];
                    }

                    // The last codeptr offset must equal the atom count.
                    if (ncodeatom > 0 && ps_i32_r[codeptr_base_r + nnz] != ncodeatom) throw new UnexpectedError("Internal: Incorrect codeptr");
                }
                else
                {
                    // perm holds one absolute entry position per input entry, in the order
                    // produced by Arg_sort.
                    int perm = xs.Alloci32(nnz);
                    Arg_sort(ws, xs, perm, nelem, nnz, ptr_base, nidxs_base);

                    int[] ws_i32_p = xs.I32;

                    // This first pass only counts: nzc is the number of merged entries kept and
                    // ncodenzz the code atoms the result needs. That lets rs be allocated with
                    // exact sizes before anything is written.
                    int nzc = 0;
                    int ncodenzz = ncodeatom;

                    for (int i = 0, _i_ub = nelem; i < _i_ub; ++i)
                    {
                        int _beg = ws_i32[ptr_base + i + 1]; int i0 = ws_i32[ptr_base + i];
                        if (i0 < _beg)
                        {
                            int k = i0;
                            while (k < _beg)
                            {
                                double cof = 0.0;
                                bool znz = false;
                                long j = ws_i64[nidxs_base + ws_i32_p[perm + k]];
                                int l0 = k;
                                // Entries with equal index are adjacent in sorted order, so this
                                // loop consumes exactly one group. znz records whether any member
                                // coefficient is nonzero or NaN.
                                for (; k < _beg && ws_i64[nidxs_base + ws_i32_p[perm + k]] == j; ++k)
                                {
                                    double tv = ws_f64[cof_base + ws_i32_p[perm + k]];
                                    znz = znz || (!(tv <= 0.0) || !(tv >= 0.0));
                                    cof += tv;
                                }

                                // A group is kept if any member is nonzero, even when the sum
                                // cancels to 0; with code present every group is kept. Example:
                                // indices [4,2,4] with coefficients [1,3,-1] give groups 2→3 and
                                // 4→0, both kept, so nzc is 2.
                                if (znz || ncodeatom > 0)
                                {
                                    ++nzc;
                                    // Each merged group of two or more entries needs one extra
                                    // code atom, the one appended in the write pass.
                                    if (l0 + 1 < k && ncodeatom > 0) ++ncodenzz;
                                }
                            }
                        }
                    }

                    rs.Alloc_expr(nd, nelem, nzc, hassp, ncodenzz);

                    int nidxs_base_r = rs.Nidxs_base;
                    int shape_base_r = rs.Shape_base;
                    int sp_base_r = rs.Sp_base;
                    int cof_base_r = rs.Cof_base;
                    int ptr_base_r = rs.Ptr_base;
                    int code_base_r = rs.Code_base;
                    int codeptr_base_r = rs.Codeptr_base;
                    int cconst_base_r = rs.Cconst_base;
                    int[] ps_i32_r = rs.I32;
                    long[] ps_i64_r = rs.I64;
                    double[] ps_f64_r = rs.F64;

                    for (int i = 0, _i_ub = nd; i < _i_ub; ++i)
                        ps_i32_r[shape_base_r + i] = ws_i32[shape_base + i];

                    if (hassp)
                    {
                        for (int i = 0, _i_ub = nelem; i < _i_ub; ++i)
                            ps_i64_r[sp_base_r + i] = ws_i64[sp_base + i];
                    }

                    // jo counts code atoms written and jk entries written; the ptr and codeptr
                    // arrays are seeded with offset 0.
                    int jo = 0;
                    int jk = 0;
                    ps_i32_r[ptr_base_r + 0] = 0;
                    if (ncodenzz > 0) ps_i32_r[codeptr_base_r + 0] = 0;

                    for (int i = 0, _i_ub = nelem; i < _i_ub; ++i)
                    {
                        int _beg = ws_i32[ptr_base + i + 1]; int i0 = ws_i32[ptr_base + i];
                        if (i0 < _beg)
                        {
                            int k = i0;
                            while (k < _beg)
                            {
                                double cof = 0.0;
                                bool znz = false;
                                int k0 = k + 1; int l0 = k;
                                long j = ws_i64[nidxs_base + ws_i32_p[perm + l0]];
                                // k0, the end of the current group, is found before the group is
                                // consumed, so the code branch knows the group size.
                                for (; k0 < _beg && ws_i64[nidxs_base + ws_i32_p[perm + k0]] == j; ++k0) {; }

                                if (ncodeatom <= 0)
                                {
                                    for (; k < k0; ++k)
                                    {
                                        double tv = ws_f64[cof_base + ws_i32_p[perm + k]];
                                        znz = znz || (!(tv <= 0.0) || !(tv >= 0.0)); cof += tv;
                                    }
                                }
                                else
                                {
                                    for (; k < k0; ++k)
                                    {
                                        double tv = ws_f64[cof_base + ws_i32_p[perm + k]];
                                        znz = znz || (!(tv <= 0.0) || !(tv >= 0.0)); cof += tv;

                                        // The code atoms of all members are concatenated in sorted
                                        // entry order.
                                        for (int l = ws_i32[codeptr_base + ws_i32_p[perm + k]], _l_ub = ws_i32[codeptr_base + ws_i32_p[perm + k] + 1]; l < _l_ub; ++l)
                                        {
                                            ps_i32_r[code_base_r + jo] = ws_i32[code_base + l];
                                            ps_f64_r[cconst_base_r + jo] = ws_f64[cconst_base + l];
                                            ++jo;
                                        }
                                    }

                                    // After a group of two or more members, one atom with opcode 8
                                    // and a constant equal to the member count is appended. A
                                    // group of 3 entries with one atom each therefore writes 4
                                    // atoms.
                                    if (k0 - l0 > 1)
                                    {
                                        ps_i32_r[code_base_r + jo] = 8;
                                        ps_f64_r[cconst_base_r + jo] = k0 - l0;
                                        ++jo;
                                    }
                                    // codeptr is written at jk+1 before the keep test. With code
                                    // present every group is kept, so jk advances right after and
                                    // the offsets stay aligned.
                                    ps_i32_r[codeptr_base_r + jk + 1] = jo;
                                }

                                if (znz || ncodeatom > 0)
                                {
                                    ps_i64_r[nidxs_base_r + jk] = j;
                                    ps_f64_r[cof_base_r + jk] = cof;
                                    ++jk;
                                }
                            }
                        }

                        // Each element is closed with the running entry count, so an element whose
                        // groups were all dropped becomes empty.
                        ps_i32_r[ptr_base_r + i + 1] = jk;
                    }

                    // These checks confirm the write pass produced exactly the sizes the counting
                    // pass allocated.
                    if (ncodenzz != jo) throw new UnexpectedError("Internal: Invalid ncodeatom");
                    if (jk != nzc) throw new UnexpectedError("Internal: Invalid nnz");
                    if (nzc != ps_i32_r[ptr_base_r + nelem]) throw new UnexpectedError("Internal: Invalid ptr");
                    if (ncodenzz > 0 && ps_i32_r[codeptr_base_r + nzc] != ncodenzz) throw new UnexpectedError("Internal: Incorrect codeptr");
                }

                xs.Clear();
            }

            /// <summary>
            /// The child is evaluated with rs and ws swapped, so its result is pushed onto ws,
            /// where Eval_continue pops it.
            /// </summary>
            public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
            {
                Expr.Recursive_eval(ws, rs, xs, cache_eval);
                Eval_continue(rs, ws, xs);
            }
            public override string ToString()
            {
                return (new evnerel.fusion.Utils.StringBuffer()
               ).A("ExprCompress(").A(Expr.ToString()
               ).A(")"
               ).ToString();
            }
        }
    }
}
