/*
 * Wraps an expression and simplifies the per-nonzero postfix code lists in its evaluated result,
 * folding constant subexpressions and dropping terms that end up zero. Eval evaluates the child
 * onto ws, and when the result carries code atoms it runs Compress_code over every nonzero,
 * passing the coefficient array as the fixed term that absorbs constant results. Compress_code
 * parses each code list into nodes on the xs scratch stack, folds constants and identities, then
 * writes the list back in postfix order into xs scratch arrays. Eval then counts the surviving
 * nonzeros, elements and code atoms, allocates the result on rs with those counts and copies only
 * the survivors, marking it sparse when fewer elements remain than the shape holds. A result
 * without code atoms is copied to rs unchanged.
 */
using System;
using evnerel;
using evnerel.fusion;
using evnerel.fusion.Utils;
namespace evnerel
{
    namespace fusion
    {
        public sealed class ExprOptimizeCode : BaseExpression
        {
            /// <summary>
            /// Opcodes as stored in the code arrays; each code atom pairs one of these with a
            /// double at the same index in the constants array, and OP_EMPTY atoms are skipped when
            /// parsing.
            /// </summary>
            private const int OP_EMPTY = 0;
            /// <summary>
            /// Leaf whose constant is carried through unchanged; folding never treats it as a known
            /// value.
            /// </summary>
            private const int OP_PUSH = 1;
            /// <summary>
            /// Leaf whose constant is its value; the only node kind that folding treats as known.
            /// </summary>
            private const int OP_CONSTANT = 2;
            /// <summary>
            /// OP_ADD and OP_MUL pop two nodes, while OP_NEG and OP_INV pop one and fold to -c and
            /// 1/c when the operand is constant.
            /// </summary>
            private const int OP_ADD = 3;
            private const int OP_NEG = 4;
            private const int OP_MUL = 5;
            private const int OP_INV = 6;
            /// <summary>
            /// Its constant is the operand count n; it pops n nodes and is folded as their sum, so
            /// n = 0 gives the constant 0 and n = 1 leaves the single operand in place.
            /// </summary>
            private const int OP_PUSH_N = 8;
            /// <summary>
            /// Written as the single atom of a code list whose value folded fully into the
            /// coefficient; Compress_code rejects it as input.
            /// </summary>
            private const int OP_NOP = 10;

            /// <summary>
            /// Child expression whose evaluated result is simplified.
            /// </summary>
            private Expression Expr;

            /// <summary>
            /// The result keeps the child's model and shape; only its nonzero layout and code
            /// change.
            /// </summary>
            public ExprOptimizeCode(Expression expr) : base(expr.GetModel(), expr.GetShape())
            {
                this.Expr = expr;
            }

            /// <summary>
            /// Rewrites n code lists, list i spanning code[code_base + ptr[ptr_base + i]] up to
            /// ptr[ptr_base + i + 1], into xs.I32/xs.F64 at the target offsets, with targetPtr
            /// giving the new boundaries relative to target_code_base. A list that evaluates to a
            /// constant c adds c to fixterm[i] and becomes one OP_NOP; otherwise a nonzero
            /// fixterm[i] is moved into the code as a trailing CONSTANT, ADD and set to 0. The
            /// target needs room for the input length plus two atoms per list.
            /// </summary>
            private static void Compress_code(WorkStack xs, int n, int[] code, int code_base, int[] ptr, int ptr_base, double[] fixterm, int fixterm_base, double[] code_consts, int code_consts_base, int target_code_base, int target_const_base, int target_ptr_base)
            {
                // Total input length over all lists; a list never makes more nodes than it has
                // atoms, which bounds the scratch arrays below.
                int nptr = ptr[ptr_base + n];
                // Operand stack of node indices, depth nstack.
                int stack = xs.Alloci32(nptr + 2);

                int nstack = 0;
                // args holds the children of every node: node j's children are args[argptr[j]] up
                // to argptr[j + 1], so argptr needs one slot more than the node count.
                int args = xs.Alloci32(nptr + 2);
                int argptr = xs.Alloci32(nptr + 3);
                // Per-node value and opcode: the value for constants, the atom's constant for
                // OP_PUSH, the operand count for OP_PUSH_N.
                int nodeval = xs.Allocf64(nptr + 2);

                int nodeop = xs.Alloci32(nptr + 2);

                int nnode = 0;

                // Index of the failing atom, or -1; once set, later lists are skipped and the
                // method throws at the end.
                int err = -1;

                int[] ints = xs.I32;
                double[] dbls = xs.F64;
                // The target arrays are the same xs buffers as the scratch above, addressed
                // through the target offsets.
                int[] targetCode = ints;
                double[] targetConsts = dbls;
                int[] targetPtr = ints;

                // Work-stack pointers recorded after the scratch allocations and restored before
                // returning.
                int savedPi32 = xs.Pi32;
                int savedPi64 = xs.Pi64;
                int savedPf64 = xs.Pf64;

                // Target offsets start at 0 and targetBase advances by each written list's length.
                targetPtr[target_ptr_base] = 0;
                int targetBase = 0;
                for (int i = 0; i < n; ++i)
                {
                    int cend = ptr[ptr_base + i + 1];
                    int cbegin = ptr[ptr_base + i];
                    if (err < 0)
                    {
                        // Node indices restart for every list; nodes only refer to nodes of the
                        // same list.
                        nstack = 0;
                        nnode = 0;

                        ints[argptr] = 0;

                        for (int l = 0; l < cend - cbegin; ++l)
                        {
                            // Every node slot this list can use starts with a sentinel op rather
                            // than a value left from an earlier list.
                            ints[nodeop + l] = -9999;
                        }
                        for (int k = cbegin; k < cend; ++k)
                        {
                            int ocode = code[code_base + k];
                            double oconst = code_consts[code_consts_base + k];
                            if (ocode != OP_EMPTY)
                            {
                                if (ocode == OP_CONSTANT)
                                {
                                    // Constants become leaf nodes with no children and are pushed
                                    // on the stack.
                                    ints[nodeop + nnode] = OP_CONSTANT;

                                    dbls[nodeval + nnode] = oconst;
                                    ints[argptr + nnode + 1] = ints[argptr + nnode];
                                    ints[stack + nstack] = nnode;
                                    nstack += 1; nnode += 1;
                                    continue;
                                }
                                else if (ocode == OP_PUSH)
                                {
                                    // OP_PUSH leaves are kept as they are; folding never looks
                                    // through them.
                                    ints[nodeop + nnode] = ocode;

                                    dbls[nodeval + nnode] = oconst;
                                    ints[argptr + nnode + 1] = ints[argptr + nnode];
                                    ints[stack + nstack] = nnode;
                                    nstack += 1; nnode += 1;
                                    continue;
                                }
                                else if (ocode == OP_ADD)
                                {
                                    // Too few operands marks the list as malformed.
                                    if (nstack >= 2)
                                    {
                                        // The top of the stack is the right operand, so arg1 came
                                        // first in the postfix list.
                                        int arg2 = ints[stack + nstack - 1]; nstack -= 1;
                                        int arg1 = ints[stack + nstack - 1]; nstack -= 1;
                                        // Both sides known: fold, e.g. 2 + 3 becomes one constant
                                        // node 5.
                                        if ((ints[nodeop + arg1] == OP_CONSTANT) && (ints[nodeop + arg2] == OP_CONSTANT))
                                        {
                                            ints[nodeop + nnode] = OP_CONSTANT;

                                            dbls[nodeval + nnode] = dbls[nodeval + arg1] + dbls[nodeval + arg2];
                                            ints[argptr + nnode + 1] = ints[argptr + nnode];
                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                        else if ((ints[nodeop + arg1] == OP_CONSTANT) && (dbls[nodeval + arg1] <= 0.0) && (dbls[nodeval + arg1] >= 0.0))
                                        {
                                            ints[argptr + nnode + 1] = ints[argptr + nnode];

                                            dbls[nodeval + nnode] = 0;

                                            ints[stack + nstack] = arg2; nstack += 1; nnode += 1;
                                            continue;
                                        }
                                        else if ((ints[nodeop + arg2] == OP_CONSTANT) && (dbls[nodeval + arg2] <= 0.0) && (dbls[nodeval + arg2] >= 0.0))
                                        {
                                            ints[argptr + nnode + 1] = ints[argptr + nnode];

                                            ints[stack + nstack] = arg1;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                        else
                                        {
                                            // General case: a new ADD node whose two children,
                                            // arg1 then arg2, are appended to args.
                                            ints[argptr + nnode + 1] = ints[argptr + nnode] + 2;

                                            ints[args + ints[argptr + nnode]] = arg1;
                                            ints[args + ints[argptr + nnode] + 1] = arg2;

                                            ints[nodeop + nnode] = ocode;

                                            dbls[nodeval + nnode] = oconst;
                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        err = k;
                                    }
                                }
                                else if (ocode == OP_MUL)
                                {
                                    if (nstack >= 2)
                                    {
                                        int arg2 = ints[stack + nstack - 1]; nstack -= 1;
                                        int arg1 = ints[stack + nstack - 1]; nstack -= 1;
                                        // A product of two constants folds, e.g. 2 * 4 becomes 8.
                                        if (ints[nodeop + arg1] == OP_CONSTANT && ints[nodeop + arg2] == OP_CONSTANT)
                                        {
                                            ints[nodeop + nnode] = OP_CONSTANT;

                                            dbls[nodeval + nnode] = dbls[nodeval + arg1] * dbls[nodeval + arg2];
                                            ints[argptr + nnode + 1] = ints[argptr + nnode];
                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                        else if (ints[nodeop + arg1] == OP_CONSTANT && dbls[nodeval + arg1] <= 0.0 && dbls[nodeval + arg1] >= 0.0)
                                        {
                                            ints[argptr + nnode + 1] = ints[argptr + nnode];

                                            ints[nodeop + nnode] = OP_CONSTANT;

                                            dbls[nodeval + nnode] = 0;
                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                        else if (ints[nodeop + arg2] == OP_CONSTANT && dbls[nodeval + arg2] <= 0.0 && dbls[nodeval + arg2] >= 0.0)
                                        {
                                            ints[argptr + nnode + 1] = ints[argptr + nnode];

                                            ints[nodeop + nnode] = OP_CONSTANT;

                                            dbls[nodeval + nnode] = 0;
                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                        else if (ints[nodeop + arg2] == OP_CONSTANT && dbls[nodeval + arg2] <= 1.0 && dbls[nodeval + arg2] >= 1.0)
                                        {
                                            ints[argptr + nnode + 1] = ints[argptr + nnode] + 1;

                                            ints[stack + nstack] = arg1; nstack += 1; nnode += 1;
                                            continue;
                                        }
                                        else if (ints[nodeop + arg1] == OP_CONSTANT && dbls[nodeval + arg1] <= 1.0 && dbls[nodeval + arg1] >= 1.0)
                                        {
                                            ints[argptr + nnode + 1] = ints[argptr + nnode] + 1;

                                            ints[stack + nstack] = arg2; nstack += 1; nnode += 1;
                                            continue;
                                        }
                                        else
                                        {
                                            ints[argptr + nnode + 1] = ints[argptr + nnode] + 2;

                                            ints[args + ints[argptr + nnode]] = arg1;
                                            ints[args + ints[argptr + nnode] + 1] = arg2;

                                            ints[nodeop + nnode] = ocode;

                                            dbls[nodeval + nnode] = oconst;
                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        err = k;
                                    }
                                }
                                else if (ocode == OP_NEG)
                                {
                                    if (nstack >= 1)
                                    {
                                        int arg1 = ints[stack + nstack - 1]; nstack -= 1;
                                        // Negating a constant folds, e.g. -(3) becomes -3.
                                        if (ints[nodeop + arg1] == OP_CONSTANT)
                                        {
                                            ints[nodeop + nnode] = OP_CONSTANT;

                                            dbls[nodeval + nnode] = -dbls[nodeval + arg1];
                                            ints[argptr + nnode + 1] = ints[argptr + nnode];
                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                        else
                                        {
                                            // Otherwise a one-child node keeps the original
                                            // opcode.
                                            ints[nodeop + nnode] = code[code_base + k];
                                            ints[argptr + nnode + 1] = ints[argptr + nnode] + 1;

                                            ints[args + ints[argptr + nnode]] = arg1;

                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        err = k;
                                    }
                                }
                                else if (ocode == OP_INV)
                                {
                                    if (nstack >= 1)
                                    {
                                        int arg1 = ints[stack + nstack - 1]; nstack -= 1;
                                        if (ints[nodeop + arg1] == OP_CONSTANT)
                                        {
                                            ints[nodeop + nnode] = OP_CONSTANT;

                                            // 1/c folds with IEEE division, so c = 0 gives an
                                            // infinite constant.
                                            dbls[nodeval + nnode] = 1.0 / dbls[nodeval + arg1];
                                            ints[argptr + nnode + 1] = ints[argptr + nnode];
                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                        else
                                        {
                                            ints[nodeop + nnode] = code[code_base + k];
                                            ints[argptr + nnode + 1] = ints[argptr + nnode] + 1;

                                            ints[args + ints[argptr + nnode]] = arg1;

                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        err = k;
                                    }
                                }
                                else if (ocode == OP_PUSH_N)
                                {
                                    // The operand count is stored as the atom's constant and
                                    // truncated to int.
                                    int narg = (int)oconst;
                                    // Negative counts, or more operands than the stack holds, mark
                                    // the list malformed.
                                    if (narg < 0)
                                    {
                                        err = k;
                                    }
                                    else if (narg > nstack)
                                    {
                                        err = k;
                                    }
                                    else if (narg == 0)
                                    {
                                        // An empty sum folds to the constant 0.
                                        ints[nodeop + nnode] = OP_CONSTANT;

                                        dbls[nodeval + nnode] = 0;
                                        ints[argptr + nnode + 1] = ints[argptr + nnode];
                                        ints[stack + nstack] = nnode;
                                        nstack += 1; nnode += 1;
                                        continue;
                                    }
                                    else if (narg == 1)
                                    {
                                        ints[nodeop + nnode] = OP_EMPTY;

                                        ints[argptr + nnode + 1] = ints[argptr + nnode];
                                        // A sum of one term is the term itself, so it stays on the stack.
                                        nnode += 1;
                                        continue;
                                    }
                                    else
                                    {
                                        // Pops the narg operands into temp, top of stack first, so
                                        // temp holds them in reverse postfix order.
                                        int ncnt = 0; int temp_start = 0;
                                        int[] temp = new int[Math.Max(0, narg - temp_start)];
                                        for (int itemp = temp_start; itemp < narg; ++itemp) { temp[ncnt] = ints[stack + nstack - 1 - itemp]; ncnt += 1; }
                                        nstack -= narg;

                                        int seenConstant = 0;
                                        int hi = narg - 1;
                                        int lo = 0;
                                        // Partitions temp so constant operands come first,
                                        // swapping from both ends; order within each group can
                                        // change. Example: temp = [c2, x, c3] becomes [c2, c3, x].
                                        while (lo < hi)
                                        {
                                            while (lo < hi && ints[nodeop + temp[lo]] == OP_CONSTANT) lo += 1;
                                            while (lo < hi && ints[nodeop + temp[hi]] != OP_CONSTANT) hi -= 1;
                                            if (lo < hi)
                                            {
                                                int t = temp[lo]; temp[lo] = temp[hi]; temp[hi] = t;
                                                lo += 1; hi -= 1;
                                            }
                                        }

                                        double sum = 0;

                                        // Sums the leading run of constants, which after the
                                        // partition is every constant, so seenConstant counts
                                        // them; in the example sum = 5 and seenConstant = 2.
                                        for (seenConstant = 0; seenConstant < narg && ints[nodeop + temp[seenConstant]] == OP_CONSTANT; ++seenConstant)
                                        {
                                            sum += dbls[nodeval + temp[seenConstant]];
                                        }

                                        // Operand count after folding: the non-constants plus one
                                        // node for the folded sum, e.g. 3 - 2 + 1 = 2; unchanged
                                        // when there is no constant.
                                        int seenHere = seenConstant > 0 ? narg - seenConstant + 1 : narg;

                                        // With fewer than two constants folding gains nothing, so
                                        // a new OP_PUSH_N node takes all narg operands in their
                                        // partitioned order.
                                        if (seenConstant < 2)
                                        {
                                            for (int i3 = 0; i3 < narg; ++i3) { ints[args + ints[argptr + nnode] + i3] = temp[i3]; }
                                            ints[argptr + nnode + 1] = ints[argptr + nnode] + narg;

                                            ints[nodeop + nnode] = OP_PUSH_N;

                                            dbls[nodeval + nnode] = narg;
                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                            continue;
                                        }

                                        // Otherwise a constant node holding the folded sum is
                                        // created first.
                                        ints[nodeop + nnode] = OP_CONSTANT;

                                        dbls[nodeval + nnode] = sum;

                                        ints[argptr + nnode + 1] = ints[argptr + nnode]; nnode += 1;

                                        // All operands constant: the sum node replaces the whole
                                        // OP_PUSH_N.
                                        if (seenConstant == narg)
                                        {
                                            ints[stack + nstack] = nnode - 1; nstack += 1;
                                        }
                                        else
                                        {
                                            // A new OP_PUSH_N whose first child is the sum node
                                            // and whose further children are the non-constant
                                            // operands; its argptr start was set when the sum node
                                            // was created.
                                            ints[args + ints[argptr + nnode]] = nnode - 1; //nnode has been incremented above
                                            for (int i3 = seenConstant; i3 < narg; ++i3) { ints[args + ints[argptr + nnode] + i3 - seenConstant + 1] = temp[i3]; }
                                            ints[argptr + nnode + 1] = ints[argptr + nnode] + seenHere;

                                            ints[nodeop + nnode] = OP_PUSH_N;

                                            dbls[nodeval + nnode] = seenHere;
                                            ints[stack + nstack] = nnode;
                                            nstack += 1; nnode += 1;
                                        }
                                        continue;
                                    }
                                }
                                else
                                {
                                    // Unknown opcodes, OP_NOP included, mark the list malformed.
                                    err = k;
                                }
                            }
                        }
                    }
                    // A well-formed list leaves exactly one node, its root, on the stack; anything
                    // else records an error.
                    if (err < 0 && nstack != 1)
                    {
                        err = nnode;
                    }
                    if (err < 0)
                    {
                        int targetCntr = targetBase;
                        int i3 = targetCntr;
                        // A constant root: its value goes into fixterm[i] and the list shrinks to
                        // one OP_NOP atom with constant 0.
                        if (ints[nodeop + ints[stack + nstack - 1]] == OP_CONSTANT)
                        {
                            fixterm[fixterm_base + i] += dbls[nodeval + ints[stack + nstack - 1]];
                            targetCode[target_code_base + i3] = OP_NOP;
                            targetConsts[target_const_base + i3] = 0.0; i3++;
                        }
                        else
                        {
                            // A nonzero fixed term moves into the code so the list computes root +
                            // fixterm[i]; the atoms are written as ADD then CONSTANT because the
                            // whole list is reversed below.
                            if (fixterm[fixterm_base + i] < 0.0 || 0.0 < fixterm[fixterm_base + i])
                            {
                                targetCode[target_code_base + i3] = OP_ADD; i3 += 1;
                                targetCode[target_code_base + i3] = OP_CONSTANT;
                                targetConsts[target_const_base + i3] = fixterm[fixterm_base + i]; i3 += 1;

                                fixterm[fixterm_base + i] = 0;
                            }

                            // Depth-first walk from the root: each popped node is written and its
                            // children pushed in order, so the last child comes out first; ADD(a,
                            // b) writes ADD, b, a.
                            while (nstack > 0)
                            {
                                int destack = ints[stack + nstack - 1]; nstack -= 1;
                                int ours = ints[nodeop + destack]; double consts = dbls[nodeval + destack];
                                targetCode[target_code_base + i3] = ours;
                                targetConsts[target_const_base + i3] = consts; i3 += 1;

                                for (int k = ints[argptr + destack], lend = ints[argptr + destack + 1]; k < lend; ++k)
                                {
                                    ints[stack + nstack] = ints[args + k];
                                    nstack += 1;
                                }
                            }


                            // Reversing the written atoms yields postfix order with children in
                            // their original order: ADD, b, a becomes a, b, ADD, and with a fixed
                            // term f the list ends in CONSTANT f, ADD.
                            int by = i3 - 1;
                            for (; targetCntr < by; targetCntr += 1, by -= 1)
                            {
                                int t1 = targetCode[target_code_base + targetCntr];
                                double t2 = targetConsts[target_const_base + targetCntr];
                                targetCode[target_code_base + targetCntr] = targetCode[target_code_base + by];
                                targetConsts[target_const_base + targetCntr] = targetConsts[target_const_base + by];
                                targetCode[target_code_base + by] = t1;
                                targetConsts[target_const_base + by] = t2;
                            }
                        }

                        // End of list i in the target; the next list starts here.
                        targetPtr[target_ptr_base + i + 1] = i3;
                        targetBase = i3;
                    }
                }

                xs.Pi32 = savedPi32;
                xs.Pi64 = savedPi64;
                xs.Pf64 = savedPf64;

                // Thrown only after every list has been visited; the failing list and all lists
                // after it are not written to the target.
                if (err >= 0)
                {
                    throw new UnexpectedError("Internal error: Invalid parameterization code list");
                }
            }


            /// <summary>
            /// Evaluates the child and pushes a simplified copy of its result on rs, using xs for
            /// scratch.
            /// </summary>
            public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
            {
                // The child is evaluated onto ws, with rs passed as its working stack.
                Expr.Recursive_eval(ws, rs, xs, cache_eval);


                // The child's result is peeked and popped; its layout is then taken from ws's
                // fields and its data read from ws's arrays.
                ws.Peek_expr();
                ws.Pop_expr();

                // Layout of the child result: nelem elements, ptr giving each element's range of
                // nonzeros (nidxs, cof), an optional per-element sparsity index sp, and
                // per-nonzero code lists given by codeptr, code and cconst with ncodeatom atoms in
                // all.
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

                int[] ints = ws.I32;
                long[] longs = ws.I64;
                double[] dbls = ws.F64;

                // Without code there is nothing to simplify, so the result is copied to rs as it
                // is.
                if (ncodeatom == 0)
                {
                    rs.Alloc_expr(nd, nelem, nnz, hassp, 0);

                    int targetptr = rs.Ptr_base;
                    int targetsp = rs.Sp_base;
                    int targetnidxs = rs.Nidxs_base;
                    int targetcof = rs.Cof_base;
                    int targetshape = rs.Shape_base;

                    int[] ri = rs.I32;
                    long[] rj = rs.I64;
                    double[] rf = rs.F64;

                    for (int i = 0; i < nelem + 1; ++i)
                    {
                        ri[targetptr + i] = ints[ptr_base + i];
                    }

                    for (int i = 0; i < nd; ++i)
                    {
                        ri[targetshape + i] = ints[shape_base + i];
                    }

                    for (int i = 0; i < nnz; ++i)
                    {
                        rj[targetnidxs + i] = longs[nidxs_base + i];
                    }
                    for (int i = 0; i < nnz; ++i)
                    {
                        rf[targetcof + i] = dbls[cof_base + i];
                    }

                    // The sparsity index exists only for sparse results and has one entry per
                    // element.
                    if (hassp)
                    {
                        for (int i = 0; i < nelem; ++i)
                        {
                            rj[targetsp + i] = longs[sp_base + i];
                        }
                    }
                }
                else
                {
                    /* Transform parameters into code */

                    int tcode = xs.Alloci32(ncodeatom + nnz * 2);

                    // tcode and tconst get room for every input atom plus two per nonzero, the
                    // most Compress_code adds (ADD and CONSTANT for a moved fixed term); tptr
                    // holds nnz + 1 list boundaries.
                    int tptr = xs.Alloci32(nnz + 1);

                    int tconst = xs.Allocf64(ncodeatom + nnz * 2);

                    // Runs over all nnz code lists; cof is passed as the fixed term, so
                    // coefficients take in constant code values and give up values moved into the
                    // code.
                    Compress_code(xs, nnz, ints, code_base, ints, codeptr_base, dbls, cof_base, dbls, cconst_base, tcode, tconst, tptr);

                    // The xs arrays are fetched after Compress_code, which allocates on xs itself.
                    int[] ints2 = xs.I32;
                    double[] dbls2 = xs.F64;

                    /* Count the number of nnz and the number of code atoms */

                    int newncodeatom = 0;

                    int cnt_nnz = 0; int cnt_groups = 0;

                    // Counting pass; the copy pass below applies the same tests so the allocated
                    // sizes match exactly.
                    for (int i = 0, lend = nelem; i < lend; ++i)
                    {
                        int times_seen = 0;
                        for (int k = ints[ptr_base + i], kend = ints[ptr_base + i + 1]; k < kend; ++k)
                        {
                            // After Compress_code a nonzero coefficient remains only where the
                            // code folded to a constant, which is a single OP_NOP atom, so one
                            // atom is counted.
                            if (dbls[cof_base + k] < 0.0 || 0.0 < dbls[cof_base + k])
                            {
                                cnt_nnz += 1; times_seen += 1; newncodeatom += 1;
                            }
                            else if (ints2[tptr + k + 1] - ints2[tptr + k] > 1)
                            {
                                // A longer code list is kept with all its atoms.
                                cnt_nnz += 1; times_seen += 1; newncodeatom += ints2[tptr + k + 1] - ints2[tptr + k];
                            }
                            else if (ints2[tcode + ints2[tptr + k]] != OP_NOP)
                            {
                                // A single non-NOP atom, e.g. one OP_PUSH, is kept too; a zero
                                // coefficient with only OP_NOP is dropped.
                                cnt_nnz += 1; times_seen += 1; newncodeatom += 1;
                            }
                        }
                        // An element counts only if at least one of its nonzeros survives.
                        if (times_seen > 0) { cnt_groups += 1; }
                    }

                    bool haspnew = false;
                    // Number of entries the full shape holds, e.g. 2 x 3 = 6, accumulated in a
                    // long.
                    long cnt2 = 1;
                    for (int i = 0, ld = nd; i < ld; ++i)
                    {
                        cnt2 *= ints[shape_base + i];
                    }

                    // Sparse when fewer elements survive than the shape holds, e.g. 4 of 6.
                    haspnew = cnt2 > cnt_groups;

                    // The result is allocated with the counted sizes.
                    rs.Alloc_expr(nd, cnt_groups, cnt_nnz, haspnew, newncodeatom);

                    int targetptr = rs.Ptr_base;
                    int targetsp = rs.Sp_base;
                    int targetshape = rs.Shape_base;
                    int targetnidxs = rs.Nidxs_base;
                    int targetcof = rs.Cof_base;
                    int targetcode = rs.Code_base;
                    int targetcodeptr = rs.Codeptr_base;
                    int targetcconst = rs.Cconst_base;

                    int[] targetints = rs.I32;
                    long[] targetlongs = rs.I64;
                    double[] targetdbls = rs.F64;

                    for (int i = 0, lend = nd; i < lend; ++i)
                    { targetints[targetshape + i] = ints[shape_base + i]; }

                    // Write cursors: nextcode into the code arrays, nextcnt over kept elements,
                    // nextnnz over kept nonzeros.
                    int nextcode = 0; int nextcnt = 0;

                    int nextnnz = 0;

                    targetints[targetptr] = 0;
                    // The first code boundary is written only when the result has code atoms.
                    if (newncodeatom > 0)
                        targetints[targetcodeptr] = 0;

                    for (int i = 0, lend = nelem; i < lend; ++i)
                    {
                        int somethingseen = 0;

                        for (int k = ints[ptr_base + i], kend = ints[ptr_base + i + 1]; k < kend; ++k)
                        {
                            // Nonzero coefficient: copy the index and coefficient plus the single
                            // OP_NOP atom at the start of its compressed list.
                            if (dbls[cof_base + k] < 0.0 || 0.0 < dbls[cof_base + k])
                            {
                                targetlongs[targetnidxs + nextnnz] = longs[nidxs_base + k];
                                targetdbls[targetcof + nextnnz] = dbls[cof_base + k];
                                targetints[targetcode + nextcode] = ints2[tcode + ints2[tptr + k]];
                                targetdbls[targetcconst + nextcode] = dbls2[tconst + ints2[tptr + k]];
                                nextcode += 1;
                                targetints[targetcodeptr + nextnnz + 1] = nextcode;
                                nextnnz += 1; somethingseen += 1;
                                continue;
                            }
                            else if (ints2[tptr + k + 1] - ints2[tptr + k] > 1 || ints2[tcode + ints2[tptr + k]] != OP_NOP)
                            {
                                // Zero coefficient with real code: keep the index with coefficient
                                // 0 and copy the whole compressed list.
                                targetlongs[targetnidxs + nextnnz] = longs[nidxs_base + k];
                                targetdbls[targetcof + nextnnz] = 0;
                                for (int j = ints2[tptr + k], lend2 = ints2[tptr + k + 1]; j < lend2; ++j)
                                {
                                    targetints[targetcode + nextcode] = ints2[tcode + j];
                                    targetdbls[targetcconst + nextcode] = dbls2[tconst + j];
                                    nextcode += 1;
                                }
                                targetints[targetcodeptr + nextnnz + 1] = nextcode;
                                nextnnz += 1; somethingseen += 1;
                                continue;
                            }
                        }
                        if (somethingseen > 0)
                        {
                            // Closes the kept element's range of nonzeros.
                            targetints[targetptr + nextcnt + 1] = nextnnz;
                            if (haspnew)
                            {
                                // A sparse result needs each kept element's position: the input's
                                // sparsity index when it had one, otherwise the element's dense
                                // position i.
                                if (hassp)
                                {
                                    targetlongs[targetsp + nextcnt] = longs[sp_base + i];
                                }
                                else
                                {
                                    targetlongs[targetsp + nextcnt] = i;
                                }
                            }
                            nextcnt += 1;
                        }
                    }
                    // Checks that the copy pass matched the counting pass in elements, nonzeros
                    // and code atoms.
                    if (nextcnt != cnt_groups)
                    {
                        throw new UnexpectedError("Internal: Incorrect result nelem");
                    }
                    if (nextnnz != cnt_nnz)
                    {
                        throw new UnexpectedError("Internal: Incorrect result nnz");
                    }
                    if (nextcode != newncodeatom)
                    {
                        throw new UnexpectedError("Internal: Incorrect result num code atoms");
                    }
                    if (newncodeatom > 0 && targetints[targetcodeptr + cnt_nnz] != newncodeatom)
                    {
                        throw new UnexpectedError("Internal: Incorrect codeptr");
                    }
                }
            }


            /// <summary>
            /// Text form: the class name wrapping the child's text.
            /// </summary>
            public override string ToString()
            {
                return new StringBuffer().A("ExprOptimizeCode(").A(Expr.ToString()).A(")").ToString();
            }
        }        
    } // namespace fusion
} // namespace evnerel
