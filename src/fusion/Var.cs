using System.Collections.Generic;
using evnerel.fusion.Utils;

#pragma warning disable 1591, 3021

namespace evnerel.fusion
{
    /**
     * A collection of utility functions for manipulating variables.
     */
    public class Var
    {
        /** 
         * Create and return a variable with a given shape, which is statically known
         * to have 0 elements.
         *
         * \return A variable containing zero elements.
        */
        public static Variable Empty(int[] shape)
        {
            // Every axis must be non-negative; zero is allowed, and a zero on any axis makes the
            // variable empty whatever the other axes are.
            for (int i = 0, _tmp_2 = shape.Length; i < _tmp_2; ++i)
            {
                if (shape[i] < 0)
                    throw new DimensionError("Invalid shape");
            }
            // No element lookup is done, since a shape with a zero axis has no instances to carry.
            return new NilVariable(shape);
        }

        /**
         * A variable with all axes of length one dropped.
         * \param v A variable \f$\f$.
         * \return A variable \f$\f$ equivalent to \f$\f$, but with axes of length one dropped.
         *
         * Axes of length one are dropped. For instance, a variable of shape \f$(1,3,2,1)\f$ will be turned into a variable
         * of shape \f$(3,2)\f$.
         */
        public static Variable Compress(Variable v)
        {
            int[] s = v.GetShape();
            int nd = s.Length;
            // Starting at -1 makes tmp0 end as the count of non-unit axes minus one, so the array
            // below has exactly that count.
            int tmp0 = -1;
            for (int i = 0, _tmp_3 = (int)nd; i < _tmp_3; ++i)
            {
                if (s[i] != 1)
                    tmp0++;
            }
            // A shape made only of ones gives a zero-length shape, so the result is a
            // scalar-shaped variable.
            int[] newshape = new int[1 + tmp0];

            int iret = 0;
            for (int i = 0, _tmp_4 = (int)nd; i < _tmp_4; ++i)
            {
                if (s[i] != 1)
                {
                    newshape[iret] = s[i];
                    ++iret;
                }
            }

            // Dropping unit axes leaves the product of the shape unchanged, so a plain row-major
            // reshape keeps every element in place.
            return Reshape(v, newshape);
        }

        /**
         * A new variable \f$\f$ obtained by a reshaping \f$\f$ without changing the order of the elements.
         * \param v A variable \f$\f$.
         * \param d1 The first dimension size of the result.
         * \return A new variable.
         *  
         * The method reshapes the variable \f$\f$ into a new variable \f$\f$ with the same number of elements
         * (*instances and size*) as \f$\f$, but without changing the order of the constituting expressions or variables.
         * 
         * For instance,
         *\htmlonly
         * <pre>
         * Variable T2 = M.Variable("T2", 2, 2);
         * Variable T1 = Var.reshape(T2, 4);
         * </pre>
         * \endhtmlonly
         * \latexonly
         * \begin{Verbatim}
         * Variable T2 = M.Variable("T2", 2, 2);
         * Variable T1 = Var.reshape(T2, 4);
         * \end{Verbatim}
         * \endlatexonly
         * 
         * will reshape a variable of shape \f$2\times 2\f$ into a one dimensional variable of size 4.
         * 
         * Note that the reordering
         * will be done according to the row-major order, i.e. the last dim is the fastest varying for the ordering, 
         * i.e. the elements of variable
        v: <ul>
        <li>\f$v_{1,1,}\f$ </li>
        <li>\f$v_{1,2}\f$ </li>
        <li>\f$v_{2,1}\f$ </li>
        <li>\f$v_{2,2}\f$ </li>
        </ul>
        will be reordered in the variable
        w: <ul>
        <li>\f$w_1 = v_{1,1,}\f$ </li>
        <li>\f$w_2 = v_{1,2}\f$ </li>
        <li>\f$w_3 = v_{2,1}\f$ </li>
        <li>\f$w_4 = v_{2,2}\f$ </li>
        </ul>
        *
        */
        public static Variable Reshape(Variable v, int d1) { return Var.Reshape(v, new int[] { d1 }); }

        /**
         * A new variable \f$\f$ obtained by a reshaping \f$\f$ without changing the order of the elements.
         * \param v A variable \f$\f$.
         * \param d1 The first dimension size of the result.
         * \param d2 The second dimension size of the result.
         * \return A new variable.
         *
         * Reshapes the variable \f$\f$ into a new variable \f$\f$ with the same number of elements
         * (*instances and size*) as \f$\f$, but without changing the order of the constituting expressions or variables.
         *
         * Note that the the reordering
         * will be done in row-major order, i.e. the last dim is the fastest varying for the ordering, 
         * i.e. the elements of variable
        v: <ul>
        <li>\f$v_{1,1,}\f$ </li>
        <li>\f$v_{1,2}\f$ </li>
        <li>\f$v_{2,1}\f$ </li>
        <li>\f$v_{2,2}\f$ </li>
        </ul>
        will be reordered in the variable
        w: <ul>
        <li>\f$w_1 = v_{1,1,}\f$ </li>
        <li>\f$w_2 = v_{1,2}\f$ </li>
        <li>\f$w_3 = v_{2,1}\f$ </li>
        <li>\f$w_4 = v_{2,2}\f$ </li>
        </ul>
        *
        */
        public static Variable Reshape(Variable v, int d1, int d2) { return Var.Reshape(v, new int[] { d1, d2 }); }

        /**
         * A variable with all axes collapsed into a single (last) one.
         * \param v A variable \f$\f$.
         * \return A new variable \f$\f$ created by dropping all dimensions of \f$\f$.
         *
         * Note that the the reordering
         * will be done in row-major order, i.e. the last dim is the fastest varying for the ordering, 
         * i.e. the elements of variable
        v: <ul>
        <li>\f$v_{1,1,}\f$ </li>
        <li>\f$v_{1,2}\f$ </li>
        <li>\f$v_{2,1}\f$ </li>
        <li>\f$v_{2,2}\f$ </li>
        </ul>
        will be reordered in the variable
        w: <ul>
        <li>\f$w_1 = v_{1,1,}\f$ </li>
        <li>\f$w_2 = v_{1,2}\f$ </li>
        <li>\f$w_3 = v_{2,1}\f$ </li>
        <li>\f$w_4 = v_{2,2}\f$ </li>
        </ul>
        *
        */
        public static Variable Flatten(Variable v) { return Reshape(v, new int[] { (int)Set.Size(v.GetShape()) }); }

        /**
         * A re-shaped version of a variable.
         *
         * The is a more general variant
         * of the reshape method taking shape dimensions as integer arguments.
         * In this case the argument(s) must be of type int[].
         *
         * For instance, a vector  can be reshaped
         * into a \f$n\times m\f$ matrix using
         *
         * \htmlonly
         * <pre>
         * X = X.reshape(new int[] {n,m});
         * </pre>
         * \endhtmlonly
         * \latexonly
         * \begin{Verbatim}
         * X = X.reshape(new int[] {n,m});
         * \end{Verbatim}
         * \endlatexonly
         *
         * \param shape The new shape.
         *
         */
        public static Variable Reshape(Variable v, int[] shape) { return v.Reshape(shape); }

        /// <summary>
        /// Returns a variable whose axis i is axis perm[i] of v. perm must be a permutation of
        /// 0..nd-1; it is not checked here.
        /// </summary>
        protected internal static Variable Index_permute_(Variable v, int[] perm)
        {
            long[] inst, idxs;
            int[] shape = v.GetShape();
            int nd = shape.Length;
            // Product of all axes; the int multiplication can overflow for very large shapes.
            int fullsize = 1;
            for (int i = 0, _tmp_5 = (int)nd; i < _tmp_5; ++i)
                fullsize *= (int)shape[i];
            int allocated = v.NumInst();
            // Row-major strides of the permuted shape. For shape (2,3) and perm (1,0) the new
            // shape is (3,2) and sample is (2,1).
            long[] sample = new long[nd];
            sample[nd - 1] = 1;
            {
                int _tmp_6 = 1, _tmp_7 = (int)nd;
                for (int _tmp_8 = (int)_tmp_6; _tmp_8 < _tmp_7; ++_tmp_8)
                {
                    int step_var3 = _tmp_8;
                    sample[nd - step_var3 - 1] = (sample[nd - step_var3] * shape[perm[nd - step_var3]]);
                }
            }

            // Fewer instances than positions means the variable is sparse, so positions (inst) and
            // element indices (idxs) are both fetched. Otherwise it is dense and only the indices
            // are fetched.
            if (allocated < fullsize)
            {
                inst = new long[allocated];
                idxs = new long[allocated];
                v.Inst(0, inst, 0, idxs);
            }
            else
            {
                inst = null;
                idxs = new long[allocated];
                v.Inst(0, idxs);

            }
            // Dense case: slot a is the flat position a itself, so each element can go straight to
            // its permuted position.
            if (inst == null)
            {
                long[] rearranged = new long[allocated];
                int[] coord = new int[nd];
                for (int _tmp_9 = 0, _tmp_10 = (int)allocated; _tmp_9 < _tmp_10; ++_tmp_9)
                {
                    int a = _tmp_9;
                    for (int _tmp_11 = 0, _tmp_12 = (int)nd; _tmp_11 < _tmp_12; ++_tmp_11)
                    {
                        // Unflattens a into coordinates, last axis fastest, using the original
                        // shape.
                        coord[nd - _tmp_11 - 1] = (a % shape[nd - _tmp_11 - 1]);
                        a /= shape[nd - _tmp_11 - 1];
                    }
                    int newpos = 0;
                    for (int _tmp_13 = 0, _tmp_14 = (int)nd; _tmp_13 < _tmp_14; ++_tmp_13)
                        newpos += (int)(coord[(int)perm[_tmp_13]] * sample[_tmp_13]);
                    rearranged[newpos] = idxs[_tmp_9];
                }
                idxs = rearranged;
            }
            else
            {
                long[] rearranged = new long[allocated];
                long[] permidxs = new long[allocated];
                int[] coord = new int[nd];
                for (int _tmp_15 = 0, _tmp_16 = (int)allocated; _tmp_15 < _tmp_16; ++_tmp_15)
                {
                    // The stored position inst[_tmp_15] is decoded here into coordinates of the
                    // original shape.
                    int a = (int)inst[_tmp_15];
                    for (int _tmp_17 = 0, _tmp_18 = (int)nd; _tmp_17 < _tmp_18; ++_tmp_17)
                    {
                        coord[nd - _tmp_17 - 1] = (a % shape[nd - _tmp_17 - 1]);
                        a /= shape[nd - _tmp_17 - 1];
                    }
                    int newpos = 0;
                    for (int _tmp_19 = 0, _tmp_20 = (int)nd; _tmp_19 < _tmp_20; ++_tmp_19)
                        newpos += (int)(coord[(int)perm[_tmp_19]] * sample[_tmp_19]);
                    permidxs[_tmp_15] = newpos;
                }
                // trperm starts as the identity and ArgQsort orders it by permidxs, so the sparse
                // output comes out with ascending positions.
                long[] trperm = new long[allocated];
                for (int i = 0, c = 0, _tmp_21 = allocated; _tmp_21 > 0; --_tmp_21, ++i, ++c)
                {
                    trperm[c] = i;
                }
                CommonTools.ArgQsort(trperm, permidxs, null, 0, (int)allocated);
                {
                    int k = 0, i = 0, _tmp_22 = allocated; for (; _tmp_22 > 0; --_tmp_22, ++k, ++i)
                        rearranged[k] = permidxs[(int)trperm[i]];
                }
                inst = rearranged;
                {
                    int k = 0, i = 0, _tmp_23 = allocated; for (; _tmp_23 > 0; --_tmp_23, ++k, ++i)
                        permidxs[k] = (idxs[(int)trperm[i]]);
                }
                // After the swap inst holds the sorted permuted positions and idxs holds the
                // matching element indices.
                idxs = permidxs;
            }
            {
                Model tmp_m = v.GetModel();
                int tmp_1 = 0, tmp_2 = 0, tmp_3 = (int)(nd - 0);
                int[] tmp_4 = new int[tmp_3 > tmp_2 ? (tmp_3 - tmp_2) : 0];
                for (int _tmp_24 = 0, _tmp_25 = (int)nd; _tmp_24 < _tmp_25; ++_tmp_24)
                {
                    tmp_4[tmp_1] = shape[perm[_tmp_24]];
                    ++tmp_1;
                }
                int[] tmp_shape = tmp_4;
                // Arguments are passed as (shape, inst, idxs), which here means (sparsity,
                // indices); a null inst marks a dense result.
                return new SliceVariable(tmp_m, tmp_shape, (inst), (idxs));

            }

        }

        /**
         * Horizontal repetition of the variable.
         * \param v A variable \f$\f$.
         * \param n A number (*Python: n must be an integer*).
         * \return A  new  variable \f$\f$ obtained by repeating \f$n\f$ times the coordinates of  \f$\f$ horizontally.
         *
         * Note that hrepeat(v,n) \f$=\f$ repeat(v,n,1).
         * See also \c repeat.
         */
        public static Variable Hrepeat(Variable v, int n) { return Drepeat(v, 1, n); }

        /**
         * Vertical repetition of the variable.
         * \param v A variable \f$\f$.
         * \param n A number (*Python: n must be an integer*).
         * \return A new variable \f$\f$ obtained by repeating \f$n\f$ times the coordinates
         * of variable  \f$\f$ vertically.
         *
         * Note that vrepeat(v,n) \f$=\f$ repeat(v,n) \f$=\f$ repeat(v,n,0).
         * See also \c repeat.
         * Example: Let \f$x\f$ be a variable of form [x1;x2], i.e. :
         * <ul>
         * <li>\f$x_{1,} = x1,\f$ </li>
         * <li>\f$x_{2,}=x2,\f$ </li>
         * </ul>
         * then
         * <ul>
         * <li>\f$vrepeat(x, 3)_{1,} = x1, vrepeat(x, 3)_{2,}=x2, vrepeat(x, 3)_{3,} = x1, vrepeat(x, 3)_{4,}=x2\f$ </li>
         * </ul>
         */
        public static Variable Vrepeat(Variable v, int n) { return Drepeat(v, 0, n); }

        /**
         * Repetition of the variable along dimension 0. (*Python: n must be an integer*)
         * \htmlonly
         * <ul>
         * <li>  In dimension \f$0\f$, \f$: repeat(v,n)=vrepeat(v,n)\f$  </li>
         * <li>  In dimension \f$1\f$, \f$: repeat(v,n)=hrepeat(v,n)\f$  </li>
         * </ul>
         * \endhtmlonly
         *
         * \latexonly
         *     \begin{itemize}
         *     \item In dimension \f$0\f$, \f$: repeat(v, n)=vrepeat(v, n)\f$
         *     \item In dimension \f$1\f$, \f$: repeat(v, n)=hrepeat(v, n)\f$
         *     \end{itemize}
         * \endlatexonly
         * \param v A variable \f$\f$.
         * \param n A number.
         * \return A new variable \f$\f$ obtained by repeating \f$n\f$ times the coordinates
         * of variable  \f$\f$ vertically.
         *
         * See also \c hrepeat, \c vrepeat.
         *
         * Example: Let \f$x\f$ be a variable of form [x1;x2], i.e. :
         * <ul>
         * <li>\f$x_{1,} = x1,\f$ </li>
         * <li>\f$x_{2,}=x2,\f$ </li>
         * </ul>
         * then
         * <ul>
         * <li>\f$repeat(x, 3)_{1,} = x1, repeat(x, 3)_{2,}=x2, repeat(x, 3)_{3,} = x1, repeat(x, 3)_{4,}=x2\f$ </li>
         * </ul>
         */
        public static Variable Repeat(Variable v, int n) { return Var.Drepeat(v, 0, n); }

        /**
         * Repetition of the variable along a given dimension. (*Python: n must be an integer*)
         *
         * repeat(v,n)=vrepeat(v,n) In dimension 0,
         * repeat(v,n)=hrepeat(v,n) In dimension 1,
         *
         * See also \c hrepeat, \c vrepeat.
         *
         * \param v
         * \param n
         * \param dim
         * \return A new repeated variable.
         *
         */
        public static Variable Repeat(Variable v, int n, int dim) { return Var.Drepeat(v, dim, n); }

        /// <summary>
        /// Repeats v n times along dim. dim may equal the rank, which adds one trailing axis.
        /// </summary>
        private static Variable Drepeat(Variable v, int dim, int n)
        {
            // Negative counts are rejected; zero and one are handled before any index work.
            if (n < 0)
                throw new LengthError("Cannot repeat less than 0 times");
            else if (n == 0)
            {
                int[] s = v.GetShape();
                int[] scopy = s;
                // A new trailing axis is made for dim == rank. Otherwise scopy is the same array
                // GetShape returned, so the write below changes that array in place.
                if (s.Length == dim)
                {
                    scopy = new int[dim + 1];
                    for (int _tmp_26 = 0, _tmp_27 = (int)dim; _tmp_26 < _tmp_27; ++_tmp_26)
                        scopy[_tmp_26] = s[_tmp_26];
                }
                // An axis of length zero makes the result empty.
                scopy[(int) dim] = 0;
                {(Debug.O()).P("drepeat dim=").P(dim).P(", n=").P(n).P((", shape=")).P(v.GetShape()).P(" -> ").P(scopy).Lf(); };
                return new NilVariable(scopy);
            }
            else if (n == 1)
            {
                int[] s = v.GetShape();
                int[] scopy = s;
                if (s.Length == dim)
                {
                    scopy = new int[dim + 1];
                    for (int _tmp_28 = 0, _tmp_29 = (int)dim; _tmp_28 < _tmp_29; ++_tmp_28)
                        scopy[_tmp_28] = s[_tmp_28];
                    // Only the trailing axis case needs a new length-one axis; for n == 1 an
                    // existing axis is already correct.
                    scopy[(int) dim] = 1;
                }

                {(Debug.O()).P("drepeat dim=").P(dim).P(", n=").P(n).P((", shape=")).P(v.GetShape()).P(" -> ").P(scopy).Lf(); };
                // v itself is returned, reshaped to scopy when a trailing axis was added.
                return s.Length == dim ? v.Reshape(scopy) : v;
            }
            else
            {
                Model m = v.GetModel();
                int[] shape = v.GetShape();
                int nd = shape.Length;
                // dim == nd is allowed as an append; anything beyond that is rejected.
                if (dim < 0 || dim > nd)
                    throw new DimensionError("Invalid stacking dimension");
                long fullsize = Set.Size(shape);

                int allocated = v.NumInst();
                int allocsize = allocated * n;
                int fprod = 1;
                for (int i = 0, _tmp_30 = (int)dim; i < _tmp_30; ++i)
                    fprod *= (int)shape[i];
                // When dim is past the last axis the repeated axis has length 1, so it becomes n
                // in the result.
                int variableslicesize = dim < nd ? (int)shape[(int)dim] : 1;
                int slicestep = variableslicesize * n;
                int sufprod = 1;
                for (int i = (int)dim + 1, _tmp_31 = (int)nd; i < _tmp_31; ++i)
                    sufprod *= (int)shape[i];
                // New shape: v's axes, padded with ones up to dim, and axis dim multiplied by n.
                // For (2,3) with dim 1 and n 2 the result is (2,6).
                int newshapesize = dim < nd ? (int)(nd) : (dim + 1);
                int[] newshape = new int[newshapesize];
                for (int i = 0, _tmp_32 = (int)nd; i < _tmp_32; ++i)
                    newshape[i] = (int)shape[i];
                for (int i = (int)nd, _tmp_33 = (int)newshapesize; i < _tmp_33; ++i)
                    newshape[i] = 1;
                newshape[(int) dim] = (int)slicestep;

                long[] idxs, inst, rowidxs, rowinst;

                // Sparse source: positions have to be recomputed for each copy and may need
                // re-sorting.
                if (allocated < fullsize)
                {
                    {
                        inst = new long[allocated];
                        idxs = new long[allocated];
                        rowinst = new long[allocsize];
                        rowidxs = new long[allocsize];

                        // Arguments are passed as (idxs, inst) here, the reverse of
                        // Index_permute_, so idxs receives the positions.
                        v.Inst(0, idxs, 0, inst);

                        int step0 = (variableslicesize * sufprod);
                        int step1 = sufprod;

                        // Along axis 0 each copy is a whole block shifted by k*fullsize, so
                        // concatenating copy after copy already gives ascending order.
                        if (dim == 0)
                        {
                            for (int k = 0, len_tmp_34 = (int)n; k < len_tmp_34; ++k)
                                for (int i = 0, len_tmp_35 = (int)allocated; i < len_tmp_35; ++i)
                                {
                                    rowidxs[k * allocated + i] = idxs[i] + k * fullsize;
                                    rowinst[k * allocated + i] = inst[i];
                                }
                            return new SliceVariable(m, newshape, (rowidxs), (rowinst));
                        }
                        else if (dim >= nd)
                        {
                            // For an appended axis the copies of one element sit next to each
                            // other at idx*n+k, so visiting elements, then copies, keeps ascending
                            // order.
                            for (int i = 0, len_tmp_36 = (int)allocated; i < len_tmp_36; ++i)
                                for (int k = 0, len_tmp_37 = (int)n; k < len_tmp_37; ++k)
                                {
                                    rowidxs[i * n + k] = idxs[i] * n + k;
                                    rowinst[i * n + k] = inst[i];
                                }
                            return new SliceVariable(m, newshape, (rowidxs), (rowinst));
                        }
                        else
                        {
                            for (int i = 0, len_tmp_38 = (int)allocated; i < len_tmp_38; ++i)
                            {
                                // Splits a position into prefix s0, axis coordinate s1 and suffix
                                // s2. Copy k moves s1 to s1+k*variableslicesize inside the longer
                                // axis.
                                long s0 = idxs[i] / step0;
                                long s1 = (idxs[i] / step1) % variableslicesize;
                                long s2 = (idxs[i] % sufprod);
                                for (int k = 0, len_tmp_39 = (int)n; k < len_tmp_39; ++k)
                                {
                                    rowidxs[i * n + k] = ((long)s0 * (long)slicestep * (long)sufprod + (long)(s1 + variableslicesize * k) * (long)sufprod + s2);
                                    rowinst[i * n + k] = ((long)inst[i]);
                                }
                            }
                            // Copies of one element land in different blocks, so the list is no
                            // longer sorted and gets a radix sort, one counting pass per axis.
                            int maxdim = 1;
                            for (int i = 0, len_tmp_40 = (int)newshapesize; i < len_tmp_40; ++i)
                                maxdim = maxdim < newshape[i] ? (int)newshape[i] : (int)maxdim;

                            int[] aperm = new int[allocsize], tperm = new int[allocsize];
                            // Counting buckets need one more slot than the longest axis because of
                            // the shifted +1 prefix sum.
                            int[] offsets = new int[maxdim + 1];
                            long[] steps = new long[newshapesize];

                            steps[newshapesize - 1] = (1);
                            for (int i = 1, len_tmp_41 = (int)newshapesize; i < len_tmp_41; ++i)
                                steps[(int)newshapesize - i - 1] = (steps[newshapesize - i] * newshape[newshapesize - i]);
                            for (int i = 0, len_tmp_42 = (int)allocsize; i < len_tmp_42; ++i)
                                aperm[i] = (int)i;

                            // Goes from the last axis to the first. Each counting pass is stable,
                            // so after all passes the entries are in ascending flat position.
                            for (int i = 0, len_tmp_43 = (int)newshapesize; i < len_tmp_43; ++i)
                            {
                                int dload = (int)newshapesize - i - 1;
                                for (int j = 0, upper_0 = ((int)newshape[dload] + 1); j < upper_0; ++j)
                                    offsets[j] = (int)0;

                                for (int j = 0, len_tmp_44 = (int)allocsize; j < len_tmp_44; ++j)
                                    offsets[(int)((rowidxs[j] / steps[dload]) % newshape[dload] + 1)]++;

                                for (int j = 0, len_tmp_45 = (int)newshape[dload]; j < len_tmp_45; ++j)
                                    offsets[j + 1] += offsets[j];

                                // Walks in the current aperm order to keep the sort stable.
                                for (int j = 0, len_tmp_46 = (int)allocsize; j < len_tmp_46; ++j)
                                {
                                    int off = aperm[j];
                                    long s = (rowidxs[off] / steps[dload]) % newshape[dload];
                                    tperm[offsets[(int)s]] = off;
                                    offsets[(int)s]++;
                                }

                                // The arrays swap so the next pass reads this pass's output.
                                int[] swap = aperm;
                                aperm = tperm;
                                tperm = swap;
                            }

                            long[] prt;
                            {
                                int tmp_5 = 0, tmp_6 = 0, tmp_7 = (int)(allocsize - 0);
                                long[] tmp_8 = new long[tmp_7 > tmp_6 ? (tmp_7 - tmp_6) : 0];
                                for (int _tmp_47 = 0, _tmp_48 = (int)allocsize; _tmp_47 < _tmp_48; ++_tmp_47)
                                {
                                    tmp_8[tmp_5] = rowidxs[aperm[_tmp_47]];
                                    ++tmp_5;
                                }
                                prt = tmp_8;
                            }
                            long[] ninst;
                            {
                                int tmp_9 = 0, tmp_10 = 0, tmp_11 = (int)(allocsize - tmp_10);
                                long[] tmp_12 = new long[tmp_11 > tmp_10 ? (tmp_11 - tmp_10) : 0];
                                for (int _tmp_49 = tmp_10, _tmp_50 = (int)allocsize; _tmp_49 < _tmp_50; ++_tmp_49)
                                {
                                    tmp_12[tmp_9] = rowinst[aperm[_tmp_49]];
                                    ++tmp_9;
                                }
                                ninst = tmp_12;
                            }

                            return new SliceVariable(m, newshape, prt, ninst);
                        }
                    }
                }
                else
                {
                    // Dense source: every position is present, so each source element is written
                    // straight to its n destination positions and no sort is needed.
                    long[] finst, indices;
                    indices = new long[allocated];
                    finst = new long[allocsize];
                    v.Inst(0, indices);
                    int step0 = slicestep * sufprod;
                    int step1 = sufprod;
                    // srcpos walks the source in row-major order, matching the (i0, i1, i2)
                    // nesting.
                    int srcpos = 0;
                    int len_tmp_51 = (int)fprod;
                    for (int i0 = 0; i0 < len_tmp_51; i0++)
                    {
                        int len_tmp_52 = (int)variableslicesize;
                        for (int i1 = 0; i1 < len_tmp_52; i1++)
                        {
                            int len_tmp_53 = (int)sufprod;
                            for (int i2 = 0; i2 < len_tmp_53; i2++)
                            {
                                int len_tmp_54 = (int)n;
                                for (int k = 0; k < len_tmp_54; k++)
                                {
                                    // Copy k of a source element lands at axis coordinate
                                    // i1+k*variableslicesize in the repeated block.
                                    finst[(int)(i0 * step0 + (i1 + k * variableslicesize) * step1 + i2)] = indices[srcpos];
                                }
                                ++srcpos;
                            }
                        }
                    }
                    // Null sparsity marks the result as fully dense.
                    return new SliceVariable(m, newshape, (null), (finst));
                }
            }
        }

        /**
         * Stacking of a list of lists of variables.
         * \param vlist A list of lists of variables \f$v\f$.
         * \return A new variable.
         *
         * Each inner list is stacked horizontally, and the
         * results are stacked vertically.
         *
         */
        public static Variable Stack(Variable[][] vlist)
        {
            // Each row list is joined along axis 1, then the joined rows are stacked along axis 0.
            int tmp_13 = 0;
            int tmp_14 = 0;
            int tmp_15 = vlist.Length - tmp_14;
            Variable[] tmp_16 = new Variable[tmp_15 > tmp_14 ? (tmp_15 - tmp_14) : 0];
            for (int _tmp_55 = tmp_14, _tmp_56 = vlist.Length; _tmp_55 < _tmp_56; ++_tmp_55)
            {
                tmp_16[tmp_13] = Dstack(vlist[_tmp_55], 1);
                ++tmp_13;
            }
            return Dstack(tmp_16, (0));
        }

        /**
         * Vertical stacking of 3 variables.
         * \param v1 A variable \f$\f$.
         * \param v2 A variable \f$\f$.
         * \param v3 A variable \f$\f$.
         * \return A new variable obtained by vertical stacking.
         *
         * VStack the variables \f$\f$, \f$\f$, \f$\f$ and
         * creates a new one \f$\f$.
         */
        public static Variable Vstack(Variable v1, Variable v2, Variable v3) { return Dstack(new Variable[] { v1, v2, v3 }, 0); }

        /**
         * Vertical stacking of 2 variables.
         * \param v1 A variable \f$\f$.
         * \param v2 A variable \f$\f$.
         * \return A new variable \f$\f$ obtained by vertical stacking.
         *
         * VStack the variables \f$\f$, \f$\f$ and creates a new one \f$\f$.
         */
        public static Variable Vstack(Variable v1, Variable v2) { return Dstack(new Variable[] { v1, v2 }, 0); }

        /**
         * Vertical stacking of list of variables.
         * \param v The list of variables.
         * \return A variable.
         *
         * Vstack the variables  and
         * creates a new one \f$\f$.
         */
        public static Variable Vstack(Variable[] v) { return Dstack(v, 0); }

        /**
         * Horizontal stacking of 3 variables.
         * \param v1 The 1st variable.
         * \param v2 The 2nd variable.
         * \param v3 The 3rd variable.
         * \return A variable.
         *
         * HStack the variables
         * and creates a new variable.
         */
        public static Variable Hstack(Variable v1, Variable v2, Variable v3) { return Dstack(new Variable[] { v1, v2, v3 }, 1); }

        /**
         * Horizontal stacking of 2 variables.
         * \param v1 The 1st variable.
         * \param v2 The 2nd variable.
         * \return A variable.
         *    HStack the variables \f$\f$ and
         * create a new variable \f$\f$.
         */
        public static Variable Hstack(Variable v1, Variable v2) { return Dstack(new Variable[] { v1, v2 }, 1); }

        /**
         * Horizontal stacking variables in a list.
         * \param v List of variables to be stacked.
         * \return A variable.
         *
         * This is a more general version of hstack()
         * operator, i.e. the  stacked variable.
         *
         */
        public static Variable Hstack(Variable[] v) { return Dstack(v, 1); }

        /**
         * Stacking of variables along a given dimension.
         * \param v A list of variables.
         * \param dim The stacking dimension.
         * \return A variable.
         *
         */
        public static Variable Stack(Variable[] v, int dim) { return Var.Stack(dim, v); }

        /**
         * Stack variables in more dimensions
         * \param v1
         * \param v2
         * \param v3
         * \param dim
         * \return A variable.
         *
         */
        public static Variable Stack(Variable v1, Variable v2, Variable v3, int dim) { return Var.Stack(dim, new Variable[] { v1, v2, v3 }); }

        /**
         * Stack variables in more dimensions
         * \param v1
         * \param v2
         * \param dim
         * \return A variable.
         *
         */
        public static Variable Stack(Variable v1, Variable v2, int dim) { return Var.Stack(dim, new Variable[] { v1, v2 }); }

        /**
         * Stack variables in more dimensions
         * \param dim
         * \param v
         * \return A variable.
         *
         */
        public static Variable Stack(int dim, Variable[] v)
        {
            // maxnd is computed but not used; the stacking itself is done by Dstack.
            int maxnd = dim;
            for (int i = 0, _tmp_57 = v.Length; i < _tmp_57; ++i)
            {
                if (maxnd < v[i].GetND()) maxnd = v[i].GetND();
            }
            return Var.Dstack(v, dim);
        }

        /**
         * Stack variables in more dimensions
         * \param dim
         * \param v1
         * \param v2
         * \param v3
         * \return A variable.
         *
         */
        public static Variable Stack(int dim, Variable v1, Variable v2, Variable v3) { return Var.Dstack(new Variable[] { v1, v2, v3 }, dim); }

        /**
         * Stack variables in more dimensions
         * \param dim
         * \param v1
         * \param v2
         * \return A variable.
         *
         */
        public static Variable Stack(int dim, Variable v1, Variable v2) { return Var.Dstack(new Variable[] { v1, v2 }, dim); }

        /**
         * Insert variables into a higher dimension while
         * leaving the variable data alone.
         *
         * The resulting variable will have a new shape
         * with extra axes of length 1. If the number of
         * requested dimensions is lower currenty variable number of
         * dimension, nothing happens.
         *
         * \param v Source variable to be promoted
         * \param nd Number of requested dims
         */
        public static Variable Promote(Variable v, int nd)
        {
            // Only adds trailing unit axes; when nd is at most the current rank, v is returned as
            // it is.
            if (nd > v.GetND())
            {
                int[] newshape = new int[(int)nd];
                int[] shape = v.GetShape();
                for (int i = 0, _tmp_58 = shape.Length; i < _tmp_58; ++i)
                    newshape[i] = shape[i];
                for (int i = shape.Length, _tmp_59 = (int)nd; i < _tmp_59; ++i)
                    newshape[i] = (int)1;
                return v.Reshape((newshape));
            }
            return v;
        }

        /// <summary>
        /// Concatenates along dim. Every input must match shapemax on every other axis, with
        /// missing trailing axes counting as 1.
        /// </summary>
        protected internal static Variable Dstack(Variable[] v, int dim)
        {
            // dim may be past the rank of the inputs; those inputs count as having a length-one
            // axis there.
            if (dim < 0)
                throw new DimensionError("Invalid stacking dimension");

            // The model is taken from the first input. Later inputs with a null model pass, while
            // a different model is rejected.
            Model m = null;
            for (int i = 0, _tmp_60 = v.Length; i < _tmp_60; ++i)
            {
                if (m == null)
                    m = v[i].GetModel();
                else
                {
                    if (v[i].GetModel() != null && (object)v[i].GetModel() != (object)(m))
                    {
                        StringBuffer sb = new StringBuffer();

                        string n1 = m.GetName().Length > 0 ? m.GetName() : "?";
                        string n2 = v[i].GetModel().GetName().Length > 0 ? v[i].GetModel().GetName() : "?";
                        sb.A("Variables belong to different models: ").A("'" + n1 + "'").A(" and ").A("'" + n2 + "'");
                        throw new ModelError(sb.ToString());
                    }
                }
            }

            // The model check runs before this, so an empty list skips it and returns an empty
            // variable.
            if (v.Length == 0)
                return new NilVariable();

            if (v.Length == 1)
                return (v[(int)0]);

            int K = v.Length;
            int[] allocated;
            {
                int tmp_17 = 0, tmp_18 = 0, tmp_19 = (int)(K - tmp_18);
                int[] tmp_20 = new int[tmp_19 > tmp_18 ? (tmp_19 - tmp_18) : 0];
                for (int _tmp_61 = tmp_18, _tmp_62 = (int)K; _tmp_61 < _tmp_62; ++_tmp_61)
                {
                    tmp_20[tmp_17] = (v[_tmp_61].NumInst());
                    ++tmp_17;
                }
                allocated = tmp_20;
            }
            int[][] shape;
            {
                int tmp_21 = 0, tmp_22 = 0, tmp_23 = (int)(K - tmp_22);
                int[][] tmp_24 = new int[tmp_23 > tmp_22 ? (tmp_23 - tmp_22) : 0][];
                for (int _tmp_63 = tmp_22, _tmp_64 = (int)K; _tmp_63 < _tmp_64; ++_tmp_63)
                {
                    tmp_24[tmp_21] = v[_tmp_63].GetShape();
                    ++tmp_21;
                }
                shape = tmp_24;
            }
            int[] nd;
            {
                int tmp_25 = 0, tmp_26 = 0, tmp_27 = (int)(K - tmp_26);
                int[] tmp_28 = new int[tmp_27 > tmp_26 ? (tmp_27 - tmp_26) : 0];
                for (int _tmp_65 = tmp_26, _tmp_66 = (int)K; _tmp_65 < _tmp_66; ++_tmp_65)
                {
                    tmp_28[tmp_25] = shape[_tmp_65].Length;
                    ++tmp_25;
                }
                nd = tmp_28;
            }
            int[] sh0 = shape[0];
            int nd0 = (int)nd[0];
            int nvalloc = 0;
            for (int i = 0, _tmp_67 = (int)K; i < _tmp_67; ++i)
                nvalloc += (int)allocated[i];

            int maxnd = (int)dim + 1;
            for (int c = 0, _tmp_68 = (int)K; c < _tmp_68; ++c)
                if (maxnd < nd[c])
                    maxnd = (int)nd[c];

            // The result shape starts from the first input's shape padded with ones, then axis dim
            // is the sum of each input's length along dim.
            int[] shapemax = new int[maxnd];
            for (int i = 0, _tmp_69 = (int)nd0; i < _tmp_69; ++i)
                shapemax[i] = sh0[i];
            for (int i = nd0, _tmp_70 = (int)maxnd; i < _tmp_70; ++i)
                shapemax[i] = 1;
            shapemax[(int) dim] = 0;
            for (int _tmp_71 = 0, _tmp_72 = (int)K; _tmp_71 < _tmp_72; ++_tmp_71)
                shapemax[(int) dim] += (int)(shape[_tmp_71].Length > dim ? shape[_tmp_71][(int)dim] : 1);
            for (int _tmp_73 = 0, _tmp_74 = (int)K; _tmp_73 < _tmp_74; ++_tmp_73)
            {
                for (int i = 0, len_tmp_55 = shape[_tmp_73].Length; i < len_tmp_55; ++i)
                    if (i != dim && shape[_tmp_73][i] != shapemax[i])
                        throw new DimensionError("Variable dimensions do not match");
                for (int i = (int)shape[_tmp_73].Length, _tmp_75 = (int)maxnd; i < _tmp_75; ++i)
                    if (i != dim && 1 != shapemax[i])
                        throw new DimensionError("Variable dimensions do not match");
            }
            long[] trinst = new long[nvalloc], finst = new long[nvalloc];
            int[] steps;
            {
                int tmp_29 = 0, tmp_30 = 0, tmp_31 = v.Length - tmp_30;
                int[] tmp_32 = new int[tmp_31 > tmp_30 ? (tmp_31 - tmp_30) : 0];
                for (int _tmp_76 = tmp_30, _tmp_77 = v.Length; _tmp_76 < _tmp_77; ++_tmp_76)
                {
                    tmp_32[tmp_29] = (int)(dim < shape[_tmp_76].Length ? shape[_tmp_76][(int)dim] : 1);
                    ++tmp_29;
                }
                steps = tmp_32;
            }
            int preprod = 1;
            for (int i = 0, _tmp_78 = (int)dim; i < _tmp_78; ++i)
                preprod *= (int)((int)i < sh0.Length ? sh0[i] : 1);
            int totalsteps = 0;
            for (int _tmp_79 = 0, _tmp_80 = (int)K; _tmp_79 < _tmp_80; ++_tmp_79)
                totalsteps += (int)steps[_tmp_79];
            int postprod = 1;
            for (int i = (int)dim + 1, _tmp_81 = sh0.Length; i < _tmp_81; ++i)
                postprod *= (int)sh0[i];

            // With no leading axes before dim, each input is one contiguous block, so shifting
            // positions by the sizes of the earlier inputs keeps them sorted.
            if (preprod == 1)
            {
                int inst = 0;
                long idxp = 0;
                for (int k = 0, _tmp_82 = (int)K; k < _tmp_82; ++k)
                {
                    // Each input writes into the shared arrays at its own running offset.
                    v[k].Inst(inst, finst, inst, trinst);
                    for (int i = 0, _tmp_83 = (int)allocated[k]; i < _tmp_83; ++i)
                    {
                        finst[inst] += (long)(idxp);
                        ++inst;
                    }
                    // The next block starts after the full size of this input, counted whether or
                    // not it is sparse.
                    idxp += (long)(Set.Size(shape[k]));
                }
                // Sparsity is kept only when some positions are unfilled; otherwise the result is
                // marked dense.
                return new SliceVariable(m, shapemax, nvalloc < (int)preprod * totalsteps * postprod ? (finst) : (null), (trinst));
            }

            int vinst = 0;
            for (int _tmp_84 = 0, _tmp_85 = (int)K; _tmp_84 < _tmp_85; ++_tmp_84)
                vinst += (int)v[_tmp_84].Inst(vinst, finst, vinst, trinst);

            int[] perm, perm2;
            perm = new int[nvalloc];
            perm2 = new int[nvalloc];
            int[] soffsets;
            soffsets = new int[(int)K];
            // soffsets[k] is where input k's slab starts along axis dim. With steps (2,3) the
            // offsets are (0,2).
            for (int i = 0, _tmp_86 = (int)K - 1; i < _tmp_86; ++i)
                soffsets[i + 1] = soffsets[i] + steps[i];

            for (int i = 0, len_tmp_56 = (int)nvalloc; i < len_tmp_56; ++i)
                perm[i] = (int)i;
            int pos = 0;
            for (int k = 0, _tmp_87 = (int)K; k < _tmp_87; ++k)
            {
                for (int i = 0, _tmp_88 = (int)allocated[k]; i < _tmp_88; ++i)
                {
                    // Breaks the old position into prefix, dim coordinate and suffix, then
                    // rebuilds it against the combined axis length totalsteps.
                    long preidx = (finst[pos] / (steps[k] * postprod));
                    long mididx = ((finst[pos] / postprod) % steps[k]);
                    long posidx = (finst[pos] % postprod);
                    finst[pos] = ((preidx * totalsteps + mididx + soffsets[k]) * postprod + posidx);
                    ++pos;
                }
            }
            int maxm = 1;
            for (int i = 0, len_tmp_57 = (int)maxnd; i < len_tmp_57; ++i)
                maxm = maxm < shapemax[i] ? (int)shapemax[i] : (int)maxm;

            long[] steps_tmp = new long[0 + maxnd];
            steps_tmp[(int)maxnd - 1] = (1);
            for (int i = 1, len_tmp_58 = (int)maxnd; i < len_tmp_58; ++i)
                steps_tmp[(int)maxnd - i - 1] = (steps_tmp[(int)maxnd - i] * shapemax[(int)maxnd - i]);

            // Radix sort over all axes, same as in Drepeat, because blocks from different inputs
            // interleave once preprod > 1.
            int[] offsets = new int[maxm + 1];
            for (int i = 0, len_tmp_60 = (int)maxnd; i < len_tmp_60; ++i)
            {
                int currd = maxnd - i - 1;
                {
                    for (int j = 0, upper_1 = (int)(shapemax[currd] + 1); j < upper_1; ++j)
                        offsets[j] = (int)0;
                    for (int j = 0, len_tmp_61 = (int)nvalloc; j < len_tmp_61; ++j)
                        offsets[(int)((finst[j] / steps_tmp[currd]) % shapemax[currd] + 1)]++;
                    for (int j = 0, len_tmp_62 = (int)shapemax[currd]; j < len_tmp_62; ++j)
                        offsets[j + 1] += (int)offsets[j];
                    for (int j = 0, len_tmp_63 = (int)nvalloc; j < len_tmp_63; ++j)
                    {
                        int off = (int)perm[j];
                        long it = (finst[off] / steps_tmp[currd] % shapemax[currd]);
                        perm2[offsets[(int)it]] = off;
                        offsets[(int)it]++;
                    }
                    int[] swap = perm;
                    perm = perm2;
                    perm2 = swap;
                }
            }

            long[] prtrinst;
            // Positions are kept only if the result is not completely filled; null marks it dense.
            if (nvalloc < preprod * totalsteps * postprod)
            {
                int tmp_33 = 0, tmp_34 = 0, tmp_35 = (int)(nvalloc - 0);
                long[] tmp_36 = new long[tmp_35 > tmp_34 ? (tmp_35 - tmp_34) : 0];
                for (int _tmp_89 = 0, _tmp_90 = (int)nvalloc; _tmp_89 < _tmp_90; ++_tmp_89)
                {
                    tmp_36[tmp_33] = (finst[perm[_tmp_89]]);
                    ++tmp_33;
                }
                prtrinst = tmp_36;
            }
            else
                prtrinst = null;

            long[] spperm;
            {
                int tmp_37 = 0, tmp_38 = 0, tmp_39 = (int)(nvalloc - tmp_38);
                long[] tmp_40 = new long[tmp_39 > tmp_38 ? (tmp_39 - tmp_38) : 0];
                for (int _tmp_91 = tmp_38, _tmp_92 = (int)nvalloc; _tmp_91 < _tmp_92; ++_tmp_91)
                {
                    tmp_40[tmp_37] = (trinst[perm[_tmp_91]]);
                    ++tmp_37;
                }
                spperm = tmp_40;
            }
            return new SliceVariable(m, shapemax, (prtrinst), (spperm));
        }
    }
}
