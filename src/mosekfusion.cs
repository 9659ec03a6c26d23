/*
 * Index spaces, a variable view and a constraint stack that turn flat element indexes into
 * multi-dimensional keys and back. The Set family (BaseSet, IntSet, StringSet, NDSet, ProductSet)
 * gives each index a key, a stride and a printable name. PickVariable and CompoundConstraint use
 * that arithmetic to send every request to the objects they wrap. PickVariable maps each of its
 * positions to one chosen element of an origin variable. CompoundConstraint places several
 * constraints one after another along the first dimension and uses the shared boundary table Consb
 * to route row data and value queries to the right part. QConeDomain holds an optional shape, a
 * cone kind and an axis for a cone membership.
 */
using System;
using evnerel;
using evnerel.fusion.Utils;
namespace evnerel
{
    public enum accmode
    {
        var = 0,
        con = 1
    };

    public enum language
    {
        eng = 0,
        dan = 1
    };
}
namespace evnerel.fusion
{
    #region PickVariable
    /// <summary>
    /// A one-dimensional view of chosen elements of another variable: view position i stands for
    /// element Indexes[i] of Origin, and each operation rewrites view positions into origin
    /// positions before delegating.
    /// </summary>
    public class PickVariable : BaseVariable
    {

        /// <summary>
        /// Origin positions, one per view position; the same origin element may appear more than
        /// once.
        /// </summary>
        private long[] Indexes;

        private Variable Origin;

        /// <summary>
        /// The view's shape is a plain set of length idxs.Length. Each index is checked against the
        /// origin's total size, so any value from 0 to size-1 is accepted and the first index
        /// outside that range raises IndexError. The array is stored as given, not rebuilt.
        /// </summary>
        protected internal PickVariable(Variable origin, long[] idxs) : base(origin.GetModel(), Set.Make(idxs.Length))
        {
            this.Origin = origin;
            long msize = origin.GetShape().GetSize();
            for (int i = 0; i < idxs.Length; ++i)
                if (idxs[i] < 0 || idxs[i] >= msize)
                    throw new IndexError(new StringBuffer().A("Index (").A(idxs[i]).A(") is out of bounds").ToString());
            this.Indexes = idxs;
        }

        /// <summary>
        /// Translates the view index into the origin index and lets Origin fill the instance
        /// arrays.
        /// </summary>
        public override void Inst(long index, long offset, int[] nindex, int[] nsubi, int[] nsubj)
        {
            this.Origin.Inst(this.Indexes[(int)index], offset, nindex, nsubi, nsubj);
        }

        /// <summary>
        /// Only nsize[0] and strides[0] are read, so the request is handled as one-dimensional: it
        /// is turned into a list of view positions and passed to the index-list overload.
        /// </summary>
        public override void Set_values(long start, int[] nsize, long[] strides, int offset, double[] val, bool primal)
        {
            int i = 0;

            // Holds the positions start, start+strides[0], … for nsize[0] elements. Example: start
            // 1, stride 2, nsize {3} gives {1,3,5}.
            long[] ostrides = new long[nsize[0] > 0 ? nsize[0] : 0];
            for (int _foreachvar448 = 0, _foreachtmpvar449 = nsize[0]; _foreachvar448 < _foreachtmpvar449; ++_foreachvar448)
            {
                int j = _foreachvar448;
                ostrides[i++] = start + strides[0] * j;
            }
            double[] ovals;
            // With a zero offset the caller's array is passed on as it is; otherwise the nsize[0]
            // values starting at offset are copied so that value j lines up with position j.
            if (offset == 0)
                ovals = val;
            else
            {
                ovals = new double[nsize[0] > 0 ? nsize[0] : 0];
                for (int j = 0; j < nsize[0]; ++j)
                    ovals[j] = val[j + offset];
            }
            // Calls the index-list overload on this object, which performs the mapping to origin
            // positions.
            Set_values(ostrides, ovals, primal);

        }

        /// <summary>
        /// Replaces each view position with its origin position and writes the values through
        /// Origin. Example: Indexes {7,2,9} and idxs {0,2} become origin positions {7,9}, with val
        /// passed on unchanged.
        /// </summary>
        public override void Set_values(long[] idxs, double[] val, bool primal)
        {
            int i = 0;
            Origin.Set_values(new long[idxs.Length - 0 > 0 ? idxs.Length - 0 : 0].Let(_tmpset450 =>
            {
                for (int _foreachvar451 = 0, _foreachtmpvar452 = idxs.Length; _foreachvar451 < _foreachtmpvar452; ++_foreachvar451)
                {
                    int j = _foreachvar451;
                    _tmpset450[i++] = this.Indexes[(int)idxs[j]];
                }
                return _tmpset450;
            }), val, primal);
        }

        /// <summary>
        /// Both description helpers print the origin element that this view position stands for, so
        /// names and descriptions match those of the origin.
        /// </summary>
        public override StringBuffer ElementDesc(long index, StringBuffer sb)
        {
            return Origin.ElementDesc(Indexes[(int)index], sb);
        }

        public override void ElementName(long index, StringBuffer sb)
        {
            Origin.ElementName(Indexes[(int)index], sb);
        }

        /// <summary>
        /// Builds a new pick over Indexes[first..last) on the same origin. Example: Indexes {7,2,9}
        /// and Slice(1,3) give Indexes {2,9}. When last is not above first the new pick is empty,
        /// and the constructor checks the indexes again.
        /// </summary>
        public override Variable Slice(int first, int last)
        {
            int i = 0;
            return new PickVariable(Origin, new long[last - first > 0 ? last - first : 0].Let(_tmpset453 =>
            {
                for (int _foreachvar454 = first, _foreachtmpvar455 = last; _foreachvar454 < _foreachtmpvar455; ++_foreachvar454)
                {
                    int j = _foreachvar454;
                    _tmpset453[i++] = Indexes[j];
                }
                return _tmpset453;
            }));
        }

        /// <summary>
        /// Reads the same one-dimensional positions as the strided Set_values. Unlike that method
        /// it never copies anything, because offset is handed on and tells where the results are
        /// stored in target.
        /// </summary>
        public override void Values(long start, int[] nsize, long[] strides, int offset, double[] target, bool primal)
        {
            int i = 0;

            long[] ostrides = new long[nsize[0] > 0 ? nsize[0] : 0];
            for (int _foreachvar456 = 0, _foreachtmpvar457 = nsize[0]; _foreachvar456 < _foreachtmpvar457; ++_foreachvar456)
            {
                int j = _foreachvar456;
                ostrides[i++] = start + j * strides[0];
            }
            Values(ostrides, offset, target, primal);

        }

        /// <summary>
        /// Maps each view position to its origin position and lets Origin write the results into
        /// target starting at offset, in the order of idxs.
        /// </summary>
        public override void Values(long[] idxs, int offset, double[] target, bool primal)
        {
            int i = 0;

            long[] oidxs = new long[idxs.Length - 0 > 0 ? idxs.Length - 0 : 0];
            for (int _foreachvar458 = 0, _foreachtmpvar459 = idxs.Length; _foreachvar458 < _foreachtmpvar459; ++_foreachvar458)
            {
                int j = _foreachvar458;
                oidxs[i++] = Indexes[(int)idxs[j]];
            }
            Origin.Values(oidxs, offset, target, primal);
        }

        /// <summary>
        /// Forwards the change of variable type to the origin elements picked at the given view
        /// positions. Make_integer below does the same for integrality.
        /// </summary>
        public override void Make_continuous(long[] idxs)
        {
            int i = 0;
            Origin.Make_continuous(new long[idxs.Length - 0 > 0 ? idxs.Length - 0 : 0].Let(_tmpset460 =>
            {
                for (int _foreachvar461 = 0, _foreachtmpvar462 = idxs.Length; _foreachvar461 < _foreachtmpvar462; ++_foreachvar461)
                {
                    int j = _foreachvar461;
                    _tmpset460[i++] = Indexes[(int)idxs[j]];
                }
                return _tmpset460;
            }));
        }

        public override void Make_integer(long[] idxs)
        {
            int i = 0;
            Origin.Make_integer(new long[idxs.Length - 0 > 0 ? idxs.Length - 0 : 0].Let(_tmpset463 =>
            {
                for (int _foreachvar464 = 0, _foreachtmpvar465 = idxs.Length; _foreachvar464 < _foreachtmpvar465; ++_foreachvar464)
                {
                    int j = _foreachvar464;
                    _tmpset463[i++] = Indexes[(int)idxs[j]];
                }
                return _tmpset463;
            }));
        }
    }
    #endregion
}
namespace evnerel.fusion
{
    #region CompoundConstraint
    /// <summary>
    /// Places several constraints one after another along dimension Stackdim (always 0 here), with
    /// the shape computed by Compute_shape. Each element of the compound lies in exactly one part,
    /// and Consb gives the first stacked coordinate of every part.
    /// </summary>
    public class CompoundConstraint : Constraint
    {

        /// <summary>
        /// Dimension along which the parts are stacked. The constructor sets it to 0.
        /// </summary>
        private int Stackdim;

        /// <summary>
        /// Boundary table with one more entry than there are parts: part p covers stacked
        /// coordinates Consb[p] to Consb[p+1]-1. Example: parts with first dimensions 3 and 2 give
        /// {0,3,5}.
        /// </summary>
        private int[] Consb;

        private Constraint[] Cons;

        protected internal override void ToStringArray(long[] subi, long dstidx, string[] result)
        {
            throw new UnimplementedError("SliceConstraint.toStringArray() not implemented");
        }

        /// <summary>
        /// Compute_shape runs in the base call before this body and rejects empty parts and parts
        /// whose other dimensions do not match. The first loop counts the parts and their total
        /// extent along the stacked dimension. A part of size 1 counts as one slot.
        /// </summary>
        public CompoundConstraint(Constraint[] c) : base(Model_from_con(c), Compute_shape(c, 0))
        {
            int firstdim = 0;
            int numcon = 0;
            int domsize = 0;
            for (int i = 0; i < c.Length; ++i)
            {
                if (c[i].Shape_p.Size == 1)
                {
                    ++numcon;
                    ++domsize;
                }
                else if (c[i].Shape_p.Size > 1)
                {
                    ++numcon;
                    domsize += c[i].Shape_p.Dim(firstdim);
                }
            }
            this.Cons = new Constraint[numcon];
            this.Consb = new int[numcon + 1];
            this.Consb[0] = 0;
            this.Stackdim = firstdim;
            int i2 = 0;
            // Fills Cons and Consb by adding each part's extent to the previous boundary.
            // Compute_shape has already rejected empty parts, so i and i2 advance together and
            // Consb[i+1] is the entry for Cons[i2-1].
            for (int i = 0; i < c.Length; ++i)
                if (c[i].Shape_p.Size > 0)
                {
                    this.Cons[i2++] = c[i];
                    if (c[i].Shape_p.Size == 1)
                        this.Consb[i + 1] = this.Consb[i] + 1;
                    else
                        this.Consb[i + 1] = this.Consb[i] + c[i].Shape_p.Dim(firstdim);
                }
        }

        /// <summary>
        /// Routes num rows of sparse data to the parts. The rows are sorted by stacked coordinate
        /// and then by row index. Each row is mapped to its part and to a local row index inside
        /// that part. The nonzeros are copied into new arrays in that sorted order, and each run of
        /// rows for the same part goes to that part's Add_l.
        /// </summary>
        protected internal override void Add_l(long[] subi, long[] ptrb, int[] subj, int[] subk, int[] subl, double[] cof, double[] bfix, long subibase, int srcoffset, int num)
        {
            // Row indexes relative to this constraint, obtained by removing subibase from the
            // caller's absolute rows.
            long[] subi_core = new long[num - 0 > 0 ? num - 0 : 0];
            for (int _foreachvar466 = 0, _foreachtmpvar467 = num; _foreachvar466 < _foreachtmpvar467; ++_foreachvar466)
            {
                int i = _foreachvar466;
                subi_core[i - 0] = subi[srcoffset + i] - subibase;
            }
            long[] order = new long[num - 0 > 0 ? num - 0 : 0].Let(_tmpset468 =>
            {
                int _tmpidx469 = 0;
                for (int _foreachvar470 = 0, _foreachtmpvar471 = num; _foreachvar470 < _foreachtmpvar471; ++_foreachvar470)
                {
                    int i = _foreachvar470;
                    _tmpset468[_tmpidx469++] = i;
                }
                return _tmpset468;
            });
            // The stacked-dimension coordinate of each row, used as the primary sort key.
            long[] keys = new long[num - 0 > 0 ? num - 0 : 0].Let(_tmpset472 =>
            {
                int _tmpidx473 = 0;
                for (int _foreachvar474 = 0, _foreachtmpvar475 = num; _foreachvar474 < _foreachtmpvar475; ++_foreachvar474)
                {
                    int i = _foreachvar474;
                    _tmpset472[_tmpidx473++] = Shape_p.Idxtokey(subi[srcoffset + i] - subibase)[Stackdim];
                }
                return _tmpset472;
            });
            // sort order and keys
            CommonTools.ArgQsort(order, keys, subi_core, 0, num);

            // Finds the part for each sorted row. The search pointer only moves forward, which
            // relies on the sort leaving keys[order[j]] in ascending order. Example: with Consb
            // {0,3,5}, key 4 passes Consb[1]=3, stops at Consb[2]=5, and gives part 1.
            int[] cons_of_idx = new int[num];
            int _tmpidx476 = 0;
            while (Consb[_tmpidx476 + 1] <= (keys[(int)order[0]])) _tmpidx476++;
            cons_of_idx[0] = _tmpidx476;

            int j = 1;
            // Continues the forward scan from the part found for the previous row instead of
            // starting again from 0.
            for (j = 1; j < num; ++j)
            {
                while (Consb[_tmpidx476 + 1] <= keys[(int)order[j]]) _tmpidx476++;
                cons_of_idx[j] = _tmpidx476;
            }

            // Local row index of each sorted row inside its part.
            long[] cons_i = new long[num];
            long[] ptrb_core = new long[num + 1];
            // Total nonzeros in the num rows, taken from the caller's row pointers. It sets the
            // size of the rebuilt coefficient arrays.
            long ptrbsum = ptrb[srcoffset + num] - ptrb[srcoffset];
            int[] subj_core = new int[ptrbsum];
            int[] subk_core = new int[ptrbsum];
            int[] subl_core = new int[ptrbsum];
            double[] cof_core = new double[ptrbsum];
            double[] bfix_core = (bfix == null) ? null : new double[num];
            ptrb_core[0] = 0;
            // A part of size 1 always gets local row 0. Otherwise the stacked coordinate is
            // shifted by the part's start and changed back into a linear index in the part's own
            // shape. The row's nonzeros are then appended so that ptrb_core follows the sorted
            // order.
            for (int i = 0; i < num; i++)
            {
                int cidx = cons_of_idx[i];
                if (Cons[cidx].Shape_p.Size == 1)
                    cons_i[i] = 0;
                else
                {
                    // Example: with Consb {0,3,5} and compound shape (5,2), compound row 7 has key
                    // (3,1). In part 1 this becomes (0,1), which is local row 1 if that part has
                    // shape (2,2).
                    int[] ki = Shape_p.Idxtokey(subi_core[order[i]]);
                    ki[Stackdim] -= Consb[cidx];
                    cons_i[i] = Cons[cidx].Shape_p.Linearidx(ki);
                }

                // Number of nonzeros in the source row; the new pointer moves by the same amount,
                // so the rows stay packed one after another.
                long nextsize = ptrb[(int)(srcoffset + order[i] + 1)] - ptrb[(int)(srcoffset + order[i])];
                ptrb_core[i + 1] = ptrb_core[i] + nextsize;
                Tools.Arraycopy(subj, ptrb[(int)(srcoffset + order[i])], subj_core, ptrb_core[i], nextsize);
                Tools.Arraycopy(subk, ptrb[(int)(srcoffset + order[i])], subk_core, ptrb_core[i], nextsize);
                Tools.Arraycopy(subl, ptrb[(int)(srcoffset + order[i])], subl_core, ptrb_core[i], nextsize);
                Tools.Arraycopy(cof, ptrb[(int)(srcoffset + order[i])], cof_core, ptrb_core[i], nextsize);
            }
            // The fixed terms, when present, are reordered like the rows so that bfix_core[i]
            // belongs to sorted row i.
            if (bfix != null)
            {
                for (int i = 0; i < num; i++)
                {
                    bfix_core[i] = bfix[(int)(srcoffset + order[i])];
                }
            }
            // Looks for maximal runs of equal part number. Each run is sent with srcoffset=start
            // and subibase 0, so the part reads cons_i[start..end) and the matching ptrb_core
            // slice directly. Example: parts {0,0,1} give calls (start 0, count 2) and (start 2,
            // count 1).
            for (int start = 0; start < num; )
            {
                int end = start;
                ++end;
                while (end < num && cons_of_idx[end] == cons_of_idx[start])
                {
                    ++end;
                }
                // run add on all cons from .. to
                Cons[cons_of_idx[start]].Add_l(cons_i, ptrb_core, subj_core, subk_core, subl_core, cof_core, bfix_core, 0, start, end - start);
                start = end;
            }
        }

        /// <summary>
        /// Walks a strided block of compound indexes and produces num=∏nsize values. For each index
        /// it decodes the key, finds the part from Consb, rebases the stacked coordinate, and asks
        /// that part for one dual value, which is stored at target[offset+j].
        /// </summary>
        protected internal override void Dual_values(long start, int[] nsize, long[] strides, int offset, double[] target)
        {
            int nd = strides.Length;
            int num = nsize[0];
            for (int i = 1, _tmpvar477 = nsize.Length; i < _tmpvar477; ++i)
                num *= nsize[i];

            // One running index per level of the odometer, all starting at start. indv[0] is the
            // innermost level, the one that advances at each step.
            long[] indv = new long[nsize.Length - 0 > 0 ? nsize.Length - 0 : 0].Let(_tmpset478 =>
            {
                int _tmpidx479 = 0;
                for (int _foreachvar480 = 0, _foreachtmpvar481 = nsize.Length; _foreachvar480 < _foreachtmpvar481; ++_foreachvar480)
                {
                    _tmpset478[_tmpidx479++] = start;
                }
                return _tmpset478;
            });
            int[] ij = new int[nsize.Length];
            int[] key = new int[Shape_p.Nd];
            // Row-major strides of this constraint's shape, built from its dimensions. Example:
            // shape (5,2) gives acc {2,1}.
            long[] acc = new long[Shape_p.Nd];
            acc[Shape_p.Nd - 1] = 1;
            for (int i = 1; i < Shape_p.Nd; ++i)
                acc[Shape_p.Nd - 1 - i] = acc[Shape_p.Nd - i] * Shape_p.Dim(Shape_p.Nd - i);
            long[] idx = new long[1];
            // Decodes indv[0] into a key by repeated division. Example: with acc {2,1}, index 7
            // gives key (3,1).
            for (int j = 0; j < num; ++j)
            {
                long cidx = indv[0];
                for (int i = 0; i < Shape_p.Nd; ++i)
                {
                    key[i] = (int)(cidx / acc[i]);
                    cidx -= key[i] * acc[i];
                }
                // Forward scan over Consb for the part that holds the stacked coordinate, followed
                // by shifting that coordinate to the part's local origin.
                int _tmpidx481 = 0;
                while (key[Stackdim] >= Consb[_tmpidx481 + 1]) _tmpidx481++;
                int cns = _tmpidx481;
                key[Stackdim] -= Consb[cns];

                idx[0] = Cons[cns].Shape_p.Linearidx(key);
                Cons[cns].Dual_values(idx, offset + j, target);

                // ij counts the steps taken at each level, with ij[0] as the innermost counter,
                // matched against nsize[nd-1] and strides[nd-1].
                ++ij[0];

                // Advances like an odometer. When level a reaches its extent it is reset, the next
                // level moves on by its stride, and every lower level restarts from that new
                // position. Example: nsize {2,3}, strides {10,1}, start 0 visits 0,1,2,10,11,12.
                indv[0] = indv[0] + strides[nd - 1];
                int a;
                for (a = 0; a < nd - 1 && ij[a] == (nsize[nd - 1 - a]); ++a)
                {
                    ij[a] = 0;
                    ++ij[a + 1];
                    indv[a + 1] = indv[a + 1] + strides[nd - 2 - a];
                }
                // Levels below the one that moved take its position, so their next run starts at
                // the new base.
                for (int k = 0; k < a; ++k)
                    indv[k] = indv[a];
            }
        }

        /// <summary>
        /// Index-list form: each compound index is decoded using this shape's own Stride values,
        /// mapped to its part and local index, and the result is written to target[offset+j] in the
        /// order of idxs.
        /// </summary>
        protected internal override void Dual_values(long[] idxs, int offset, double[] target)
        {
            long[] subinst = new long[1];
            int[] key = new int[Shape_p.Nd];
            for (int j = 0; j < idxs.Length; ++j)
            {
                long cidx = idxs[j];
                for (int i = 0; i < Shape_p.Nd; ++i)
                {
                    key[i] = (int)(cidx / Shape_p.Stride(i));
                    cidx -= key[i] * Shape_p.Stride(i);
                }
                int _tmpidx482 = 0;
                while (key[Stackdim] >= Consb[_tmpidx482 + 1]) _tmpidx482++;
                int cns = _tmpidx482;
                key[Stackdim] -= Consb[cns];

                subinst[0] = Cons[cns].Shape_p.Linearidx(key);
                Cons[cns].Dual_values(subinst, offset + j, target);
            }
        }

        /// <summary>
        /// Same traversal, decoding and part lookup as the strided Dual_values, but it asks each
        /// part for level (primal activity) values instead of duals.
        /// </summary>
        protected internal override void Level_values(long start, int[] nsize, long[] strides, int offset, double[] target)
        {
            int nd = strides.Length;
            int num = nsize[0];
            for (int i = 1, _tmpvar483 = nsize.Length; i < _tmpvar483; ++i)
                num *= nsize[i];

            long[] indv = new long[nsize.Length - 0 > 0 ? nsize.Length - 0 : 0].Let(_tmpset484 =>
            {
                int _tmpidx485 = 0;
                for (int _foreachvar486 = 0, _foreachtmpvar487 = nsize.Length; _foreachvar486 < _foreachtmpvar487; ++_foreachvar486)
                {
                    _tmpset484[_tmpidx485++] = start;
                }
                return _tmpset484;
            });
            int[] ij = new int[nsize.Length];
            int[] key = new int[Shape_p.Nd];
            long[] acc = new long[Shape_p.Nd];
            acc[Shape_p.Nd - 1] = 1;
            for (int i = 1; i < Shape_p.Nd; ++i)
                acc[Shape_p.Nd - 1 - i] = acc[Shape_p.Nd - i] * Shape_p.Dim(Shape_p.Nd - i);
            long[] idx = new long[1];
            for (int j = 0; j < num; ++j)
            {
                long cidx = indv[0];
                for (int i = 0; i < Shape_p.Nd; ++i)
                {
                    key[i] = (int)(cidx / acc[i]);
                    cidx -= key[i] * acc[i];
                }
                int _tmpidx487 = 0;
                while (key[Stackdim] >= Consb[_tmpidx487 + 1]) _tmpidx487++;
                int cns = _tmpidx487;
                key[Stackdim] -= Consb[cns];

                idx[0] = Cons[cns].Shape_p.Linearidx(key);
                Cons[cns].Level_values(idx, offset + j, target);

                ++ij[0];

                indv[0] = indv[0] + strides[nd - 1];
                int a;
                for (a = 0; a < nd - 1 && ij[a] == (nsize[nd - 1 - a]); ++a)
                {
                    ij[a] = 0;
                    ++ij[a + 1];
                    indv[a + 1] = indv[a + 1] + strides[nd - 2 - a];
                }
                for (int k = 0; k < a; ++k)
                    indv[k] = indv[a];
            }
        }

        /// <summary>
        /// Index-list form of Level_values; it resolves each index to its part in the same way as
        /// the index-list Dual_values.
        /// </summary>
        protected internal override void Level_values(long[] idxs, int offset, double[] target)
        {
            long[] subinst = new long[1];
            int[] key = new int[Shape_p.Nd];
            for (int j = 0; j < idxs.Length; ++j)
            {
                long cidx = idxs[j];
                for (int i = 0; i < Shape_p.Nd; ++i)
                {
                    key[i] = (int)(cidx / Shape_p.Stride(i));
                    cidx -= key[i] * Shape_p.Stride(i);
                }
                int _tmpidx488 = 0;
                while (key[Stackdim] >= Consb[_tmpidx488 + 1]) _tmpidx488++;
                int cns = _tmpidx488;
                key[Stackdim] -= Consb[cns];

                subinst[0] = Cons[cns].Shape_p.Linearidx(key);
                Cons[cns].Level_values(subinst, offset + j, target);
            }
        }

        protected internal virtual void Add(long[] eptrb, int[] esubj, double[] ecof, double[] ebfix, int firstrow, int[] tgtidxs, int num)
        {
            throw new UnimplementedError("Functionality not implemented yet.");
        }

        public override Constraint Slice(int[] firsta, int[] lasta)
        {
            throw new UnimplementedError("Compound constraints cannot be sliced");
        }

        public override Constraint Slice(int first, int last)
        {
            throw new UnimplementedError("Compound constraints cannot be sliced");
        }

        /// <summary>
        /// Checks that every part is non-empty, has the same number of dimensions as the first, and
        /// matches it in every dimension except dim. The result is the first part's shape with dim
        /// replaced by the sum of the extents. Example: (2,3) and (4,3) along dim 0 give (6,3). A
        /// one-dimensional result becomes an IntSet.
        /// </summary>
        private static Set Compute_shape(Constraint[] v, int dim)
        {
            Set outshp = v[0].Shape();
            int compound_len = 0;
            for (int i = 0; i < v.Length; ++i)
                if (v[i].Shape_p.Size > 0)
                {
                    if (v[i].Shape_p.Nd != outshp.Nd)
                        throw new DimensionError("Mismatching variable shape");
                    for (int j = 0; j < outshp.Nd; ++j)
                        if (j != dim && outshp.Dim(j) != v[i].Shape_p.Dim(j))
                            throw new DimensionError("Mismatching variable shape");
                    compound_len += v[i].Shape_p.Dim(dim);
                }
                else
                    throw new DimensionError("Empty element in compound variable");
            if (outshp.Nd == 1)
                return new IntSet(compound_len);
            int[] dims = new int[outshp.Nd > 0 ? outshp.Nd : 0];
            for (int i = 0; i < outshp.Nd; ++i)
                dims[i] = outshp.Dim(i);
            dims[dim] = compound_len;
            return new NDSet(dims);

        }

        /// <summary>
        /// Counts parts with nesting flattened: a nested CompoundConstraint contributes the number
        /// of its own parts, and any other constraint counts as one.
        /// </summary>
        private static int Count_numcon(Constraint[] c)
        {
            int numcon = 0;
            for (int i = 0; i < c.Length; ++i)
            {
                {
                    Constraint _tmpitem493 = (c[i]);
                    var _trialcast494 = _tmpitem493 as CompoundConstraint;
                    if (_trialcast494 != null)
                    {
                        var cc = _trialcast494;
                        numcon += cc.Cons.Length;
                    }
                    else
                        numcon++;
                }
            }
            return numcon;
        }

        /// <summary>
        /// The compound takes the model of its first part.
        /// </summary>
        private static Model Model_from_con(Constraint[] c)
        {
            return c[0].Model;
        }
    }
    #endregion
}
namespace evnerel.fusion
{
    #region ProductSet
    /// <summary>
    /// Cartesian product of sets: its dimensions are those of each set in turn, and its names join
    /// each set's own name for its share of the key.
    /// </summary>
    public class ProductSet : NDSet
    {

        private Set[] Sets;

        /// <summary>
        /// The base shape is built by Computedims from the sets' dimensions. The body keeps the
        /// sets in their given order, which IndexToString needs to split keys.
        /// </summary>
        public ProductSet(Set[] ss) : base(Computedims(ss))
        {
            int p = 0;
            Sets = new Set[ss.Length - 0 > 0 ? ss.Length - 0 : 0].Let(_tmpset495 =>
            {
                for (int _foreachvar496 = 0, _foreachtmpvar497 = ss.Length; _foreachvar496 < _foreachtmpvar497; ++_foreachvar496)
                {
                    int _tmpidx498 = p++;
                    int i = _foreachvar496;
                    _tmpset495[_tmpidx498] = ss[i];
                }
                return _tmpset495;
            });
        }

        /// <summary>
        /// Splits the key into consecutive sections, one for each set and as long as that set's Nd.
        /// Each section is turned into that set's linear index, named by the set, and the names are
        /// joined with commas. Example: StringSet {'a','b'} × IntSet(3): index 4 gives key (1,1)
        /// and the name "b,1".
        /// </summary>
        public override string IndexToString(long index)
        {
            int[] key = Idxtokey(index);
            StringBuffer b = new StringBuffer();
            int p = 0;
            b.A(Sets[0].IndexToString(Sets[0].Linearidx(new int[Sets[0].Nd - 0 > 0 ? Sets[0].Nd - 0 : 0].Let(_tmpset499 =>
            {
                for (int _foreachvar500 = 0, _foreachtmpvar501 = Sets[0].Nd; _foreachvar500 < _foreachtmpvar501; ++_foreachvar500)
                {
                    _tmpset499[p++] = key[_foreachvar500];
                }
                return _tmpset499;
            }))));
            // shpstart marks where the next set's section of the key begins.
            int shpstart = Sets[0].Nd;
            for (int i = 1; i < Sets.Length; ++i)
            {
                int shpend = shpstart + Sets[i].Nd;
                p = 0;
                var _tmpvar502 = shpend - shpstart;
                b.A(",").A(Sets[i].IndexToString(Sets[i].Linearidx(new int[_tmpvar502 - 0 > 0 ? _tmpvar502 - 0 : 0].Let(_tmpset503 =>
                {
                    for (int _foreachvar504 = 0, _foreachtmpvar505 = shpend - shpstart; _foreachvar504 < _foreachtmpvar505; ++_foreachvar504)
                    {
                        _tmpset503[p++] = key[_foreachvar504 + shpstart];
                    }
                    return _tmpset503;
                }))));
                shpstart = shpend;
            }
            return b.ToString();
        }

        /// <summary>
        /// Concatenates the dimensions of all sets in order. Example: a set of shape (2,3) and an
        /// IntSet(4) give {2,3,4}.
        /// </summary>
        private static int[] Computedims(Set[] ss)
        {
            int n = 0;
            for (int _foreachvar506 = 0, _foreachtmpvar507 = ss.Length; _foreachvar506 < _foreachtmpvar507; ++_foreachvar506)
            {
                int p = _foreachvar506;
                n += ss[p].Nd;
            }
            int j = 0;
            // Starts with a buffer of 1024 entries and doubles it whenever the count reaches its
            // length, so any number of dimensions fits.
            int[] dims = new int[1024];
            for (int _foreachvar508 = 0, _foreachtmpvar509 = ss.Length; _foreachvar508 < _foreachtmpvar509; ++_foreachvar508)
                for (int d = 0, _foreachtmpvar511 = ss[_foreachvar508].Nd; d < _foreachtmpvar511; ++d)
                {
                    if (j >= dims.Length)
                    {
                        int[] dims2 = new int[dims.Length * 2];
                        Array.Copy(dims, 0, dims2, 0, dims.Length);
                        dims = dims2;
                    }
                    dims[j] = ss[_foreachvar508].Dim(d);
                    ++j;
                }
            // Cuts the buffer down to the j dimensions actually written, so the result's length is
            // the product's Nd.
            if (dims.Length > j)
            {
                int[] dims2 = new int[j];
                Array.Copy(dims, 0, dims2, 0, j);
                dims = dims2;
            }
            return dims;
        }
    }
    #endregion
}
namespace evnerel.fusion
{
    #region IntSet
    /// <summary>
    /// One-dimensional range of integers from First to Last, excluding Last. Positions are counted
    /// from First, so the size is Last-First.
    /// </summary>
    public class IntSet : BaseSet
    {

        private int Last;

        private int First;

        /// <summary>
        /// IntSet(n) is the range 0 to n-1. The two-argument form keeps the bounds as given, and
        /// its size is last_-first_.
        /// </summary>
        public IntSet(int length) : base(length)
        {
            this.First = 0;
            this.Last = (int)length;
        }

        public IntSet(int first_, int last_) : base(last_ - first_)
        {
            this.First = first_;
            this.Last = last_;
        }

        public override string IndexToString(long index)
        {
            return new StringBuffer().A((int)index).ToString();
        }

        /// <summary>
        /// Names are the numbers of the key or index themselves, without adding First.
        /// </summary>
        public override string Getname(int[] key)
        {
            if (key.Length != 1)
                throw new IndexError("Invalid key specification");
            return Tools.Stringvalue(key[0]);
        }

        public override string Getname(long key)
        {
            return Tools.Stringvalue(key);
        }

        public override Set Slice(int[] firstidx, int[] lastidx)
        {
            if (firstidx.Length != 1 || lastidx.Length != 1)
                throw new SliceError("Invalid slice specification");
            return Slice(firstidx[0], lastidx[0]);
        }

        /// <summary>
        /// Bounds are relative positions in 0 to Last-First, and the new range keeps the absolute
        /// values. Example: IntSet(10,20).Slice(2,5) gives IntSet(12,15).
        /// </summary>
        public override Set Slice(int firstidx, int lastidx)
        {
            if (firstidx < 0 || firstidx > lastidx || lastidx > (Last - First))
                throw new SliceError("Invalid slice specification");
            return new IntSet(First + firstidx, First + lastidx);
        }

        /// <summary>
        /// Turns an absolute value into a position by subtracting First. Example:
        /// IntSet(10,20).Getidx(12) gives 2.
        /// </summary>
        public virtual int Getidx(int key)
        {
            if (key < First || key > Last)
                throw new IndexError("Index out of bounds");
            return key - First;
        }

        public override long Stride(int i)
        {
            return 1;
        }
    }
    #endregion
}
namespace evnerel.fusion
{
    #region StringSet
    /// <summary>
    /// One-dimensional set whose positions are named by strings; position i is named Keys[i].
    /// </summary>
    public class StringSet : BaseSet
    {

        private string[] Keys;

        public StringSet(string[] ks) : base(ks.Length)
        {
            this.Keys = Tools.Arraycopy(ks);
        }

        public override string IndexToString(long index)
        {
            return Keys[(int)index];
        }

        public override string Getname(int[] key)
        {
            if (key.Length != 1)
                throw new IndexError("Invalid key specification");
            return Keys[key[0]];
        }

        public override string Getname(long key)
        {
            return Keys[(int)key];
        }

        /// <summary>
        /// Accepts only one-element arrays and applies the same bounds as the integer form: 0 ≤
        /// first ≤ last ≤ Keys.Length.
        /// </summary>
        protected internal virtual BaseSet Slice_(int[] first, int[] last)
        {
            if (first.Length != 1 || last.Length != 1 || first[0] < 0 || first[0] > last[0] || last[0] > (Keys.Length))
                throw new SliceError("Invalid slice specification");
            return Slice_(first[0], last[0]);
        }

        /// <summary>
        /// Copies Keys[first..last) into a new StringSet, so position 0 of the result is the old
        /// position first. Example: {'a','b','c'} sliced with (1,3) gives {'b','c'}.
        /// </summary>
        protected internal virtual BaseSet Slice_(int first, int last)
        {
            if (first < 0 || first > last || last > (Keys.Length))
                throw new SliceError("Invalid slice specification");
            return new StringSet(new string[last - first > 0 ? last - first : 0].Let(_tmpset510 =>
            {
                int _tmpidx512 = 0;
                for (int _foreachvar513 = 0, _foreachtmpvar514 = last - first; _foreachvar513 < _foreachtmpvar514; ++_foreachvar513)
                {
                    int i = _foreachvar513;
                    _tmpset510[_tmpidx512++] = this.Keys[i + first];
                }
                return _tmpset510;
            }));
        }

        public override Set Slice(int[] first_, int[] last_)
        {
            return Slice_(first_, last_);
        }

        public override Set Slice(int first_, int last_)
        {
            return Slice_(first_, last_);
        }

        /// <summary>
        /// Writes the keys as a braced list of quoted strings, for example {'a','b'}. It reads
        /// Keys[0] before the loop.
        /// </summary>
        public override string ToString()
        {
            StringBuffer b = new StringBuffer();
            b.A("{'").A(Keys[0]).A("'");
            for (int i = 1; i < Keys.Length; ++i)
                b.A(",'").A(Keys[i]).A("'");
            b.A("}");
            return b.ToString();
        }

        public override long Stride(int i)
        {
            return 1;
        }
    }
    #endregion
}
namespace evnerel.fusion
{
    #region BaseSet
    /// <summary>
    /// Base for one-dimensional sets: Nd is 1 and the size is the element count.
    /// </summary>
    public abstract class BaseSet : Set
    {

        public BaseSet(long size_) : base(1, size_)
        {
        }

        /// <summary>
        /// Dimension 0 has the full size; every higher dimension has extent 1, and a negative
        /// dimension raises IndexError.
        /// </summary>
        public override int Dim(int i)
        {
            if (i < 0)
                throw new IndexError("Invalid dimension");
            if (i > 0)
                return 1;
            return (int)Size;
        }
    }
    #endregion
}
namespace evnerel.fusion
{
    #region NDSet
    /// <summary>
    /// Rectangular index space with any number of dimensions, stored in row-major order: the last
    /// dimension changes fastest.
    /// </summary>
    public class NDSet : Set
    {

        /// <summary>
        /// Strides[i] is the product of all dimensions after i. Example: dims {2,3,4} give {12,4,1}
        /// and size 24.
        /// </summary>
        private long[] Strides;

        private int[] Dimdef;

        /// <summary>
        /// Fixed-rank shortcuts that set dimensions and strides directly; they skip the
        /// negative-size check of the array form.
        /// </summary>
        public NDSet(int size0, int size1, int size2) : base(3, size0 * size1 * size2)
        {
            this.Dimdef = new int[] { size0, size1, size2 };
            this.Strides = new long[] { size1 * size2, size2, 1 };
        }

        public NDSet(int size0, int size1) : base(2, size0 * size1)
        {
            this.Dimdef = new int[] { size0, size1 };
            this.Strides = new long[] { size1, 1 };
        }

        /// <summary>
        /// Size comes from Sumdims, which multiplies the dimensions. Any negative dimension raises
        /// SliceError, and a zero dimension gives size 0.
        /// </summary>
        public NDSet(int[] dims) : base(dims.Length, Sumdims(dims))
        {
            for (int i = 0; i < Nd; ++i)
                if (dims[i] < 0)
                    throw new SliceError("Negative dimension size");
            this.Dimdef = new int[dims.Length - 0 > 0 ? dims.Length - 0 : 0].Let(_tmpset515 =>
            {
                int _tmpidx516 = 0;
                for (int _foreachvar517 = 0, _foreachtmpvar518 = dims.Length; _foreachvar517 < _foreachtmpvar518; ++_foreachvar517)
                {
                    int k = _foreachvar517;
                    _tmpset515[_tmpidx516++] = dims[k];
                }
                return _tmpset515;
            });
            // Strides are built from the last dimension back to the first, each one being the next
            // stride times the next dimension.
            this.Strides = new long[Nd];
            this.Strides[Nd - 1] = 1;
            for (int i = Nd - 1; i > 0; --i)
                this.Strides[i - 1] = this.Strides[i] * (Dimdef[i]);
        }

        public override string IndexToString(long index)
        {
            StringBuffer b = new StringBuffer();
            int[] key = Idxtokey(index);
            b.A(key[0]);
            for (int i = 1; i < key.Length; ++i)
                b.A(",").A(key[i]);
            return b.ToString();
        }

        public override string Getname(int[] key)
        {
            if (Nd != key.Length)
                throw new DimensionError("Key dimensions do not match set dimensions.");
            for (int i = 0; i < Nd; ++i)
                if (key[i] < 0 || key[i] >= (Dimdef[i] + 1))
                    throw new IndexError("Key dimensions do not match set dimensions.");
            StringBuffer b = new StringBuffer();
            b.A(key[0]);
            for (int i = 1; i < Nd; ++i)
                b.A(",").A(key[i]);
            return b.ToString();
        }

        /// <summary>
        /// One-dimensional sets print the index directly. Otherwise the index is turned into a key,
        /// so the name has comma-separated coordinates, for example "1,2".
        /// </summary>
        public override string Getname(long key)
        {
            if (Nd == 1)
            {
                return new StringBuffer().A(key).ToString();
            }
            return Getname(Idxtokey(key));
        }

        /// <summary>
        /// Dimensions beyond Nd have extent 1, which lets a shape be read as if it had more
        /// dimensions.
        /// </summary>
        public override int Dim(int i)
        {
            if (i < Nd)
                return Dimdef[i];
            return 1;
        }

        /// <summary>
        /// Checks each range and returns an NDSet holding only the extents last-first; the starting
        /// corner is not kept. Example: first {1,0}, last {3,2} give shape (2,2).
        /// </summary>
        public override Set Slice(int[] first, int[] last)
        {
            if (Nd != first.Length || Nd != last.Length)
                throw new SliceError("Slice dimensions do not match set dimensions.");
            for (int i = 0; i < Nd; ++i)
                if (first[i] < 0 || last[i] < first[i] || last[i] > Dimdef[i])
                    throw new SliceError("Slice is out of bounds.");
            return new NDSet(new int[Nd - 0 > 0 ? Nd - 0 : 0].Let(_tmpset524 =>
            {
                int _tmpidx525 = 0;
                for (int _foreachvar526 = 0, _foreachtmpvar527 = Nd; _foreachvar526 < _foreachtmpvar527; ++_foreachvar526)
                {
                    int i = _foreachvar526;
                    _tmpset524[_tmpidx525++] = last[i] - first[i];
                }
                return _tmpset524;
            }));
        }

        /// <summary>
        /// Only allowed on one-dimensional sets, where the result is IntSet(first,last) and so
        /// keeps the absolute bounds.
        /// </summary>
        public override Set Slice(int first, int last)
        {
            if (Nd != 1)
                throw new SliceError("Slice dimensions do not match set dimensions.");
            if (first < 0 || last < first || last > Size)
                throw new SliceError("Slice dimensions do not match set dimensions.");
            return new IntSet((int)first, (int)last);
        }

        protected internal virtual int[] Selectidxs(string[] key)
        {
            throw new IndexError("invalid key type");
        }

        protected internal virtual int Linear_index_in_dim(int dim, int[] key)
        {
            throw new IndexError("invalid key type");
        }

        /// <summary>
        /// For an integer key the linear index along dimension d is the key itself, once d and key
        /// are inside the shape.
        /// </summary>
        protected internal virtual int Linear_index_in_dim(int d, int key)
        {
            if (d < 0 || d >= (Dimdef.Length))
                throw new IndexError("dimension index out of bounds");
            if (key < 0 || key >= (Dimdef[d]))
                throw new IndexError("key out of bounds");
            return key;
        }

        /// <summary>
        /// Multiplies all dimensions, in long arithmetic, to get the element count. Example:
        /// {2,3,4} gives 24. An empty array gives 1.
        /// </summary>
        private static long Sumdims(int[] dims)
        {
            long ps = 1;
            for (int _foreachvar528 = 0, _foreachtmpvar529 = dims.Length; _foreachvar528 < _foreachtmpvar529; ++_foreachvar528)
            {
                int d = _foreachvar528;
                ps *= dims[d];
            }
            return ps;
        }

        public override long Stride(int i)
        {
            return Strides[i];
        }
    }
    #endregion
}
namespace evnerel.fusion
{
    #region QConeDomain
    /// <summary>
    /// Describes membership in a quadratic cone or a rotated quadratic cone. It may have a fixed
    /// shape, an integer flag and the index of the axis along which the cones lie.
    /// </summary>
    public class QConeDomain
    {

        protected internal Set Shape;

        protected internal bool Int_flag;

        protected internal int Axisidx;

        protected internal QConeKey Key;

        /// <summary>
        /// A null dimension array leaves the shape open, so Match_shape accepts any shape. The flag
        /// starts as false.
        /// </summary>
        protected internal QConeDomain(QConeKey k, int[] d, int a)
        {
            Shape = (d != null) ? Set.Make(d) : null;
            Key = k;
            Axisidx = a;
            Int_flag = false;
        }

        /// <summary>
        /// Appends a readable description of element i to sb and returns the whole buffer. Example:
        /// shape (3) and i=1 give " : element (1) in a quadratic cone of size (3)". Keys other than
        /// the two cone kinds append nothing.
        /// </summary>
        protected internal virtual string DomainToString(long i, StringBuffer sb)
        {
            if (Key == QConeKey.InQCone)
            {
                if (Shape != null)
                {
                    int[] k = Shape.Idxtokey(i);
                    sb.A(" : element (").A(k[0]);
                    for (int j = 1; j < k.Length; ++j)
                        sb.A(",").A(k[j]);
                    sb.A(") in a quadratic cone of size (").A(Shape.Dim(0));
                    for (int j = 1; j < k.Length; ++j)
                        sb.A(",").A(Shape.Dim(j));
                    sb.A(")");
                }
                else
                    sb.A(" : element in a quadratic cone");
            }
            else if (Key == QConeKey.InRotatedQCone)
            {
                if (Shape != null)
                {
                    int[] k = Shape.Idxtokey(i);
                    sb.A(" : element (").A(k[0]);
                    for (int j = 1; j < k.Length; ++j)
                        sb.A(",").A(k[j]);
                    sb.A(") in a rotated quadratic cone of size (").A(Shape.Dim(0));
                    for (int j = 1; j < k.Length; ++j)
                        sb.A(",").A(Shape.Dim(j));
                    sb.A(")");
                }
                else
                    sb.A(" : element in a rotated quadratic cone");
            }
            return sb.ToString();
        }

        /// <summary>
        /// An open shape matches everything; otherwise the check is done by the stored shape's
        /// Compare.
        /// </summary>
        protected internal virtual bool Match_shape(Set shp)
        {
            if (Shape == null)
                return true;
            else
                return Shape.Compare(shp);
        }

        /// <summary>
        /// Changes this domain in place and returns it, so calls can be chained.
        /// </summary>
        public virtual QConeDomain Integral()
        {
            Int_flag = true;
            return this;
        }

        public virtual int GetAxis()
        {
            return Axisidx;
        }

        /// <summary>
        /// Sets the axis on this object and returns it for chaining; GetAxis reads the same field.
        /// </summary>
        public virtual QConeDomain Axis(int a)
        {
            Axisidx = a;
            return this;
        }
    }
    #endregion
}
