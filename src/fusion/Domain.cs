namespace evnerel.fusion
{
    using System;
    using evnerel.fusion.Utils;
    using evnerel.fusion;

    /// <summary>
    /// <para>Defines constraint domains and their types.</para>
    /// </summary>
    public class Domain
    {
        /// <summary>
        /// Multiplies the extents in long so a large shape does not overflow int. An empty dims
        /// array gives 1, the size of a scalar; any zero extent gives 0.
        /// </summary>
        private static long Dimsize(int[] dims)
        {
            long n = 1L;
            int i = 0, sub = dims.Length;
            for (; i < sub; i++)
            {
                n *= dims[i];
            }
            return n;
        }

        /// <summary>
        /// Builds a dense-shaped range domain from two matrices of equal shape. If both are sparse
        /// the result keeps a sparsity pattern covering the union of their nonzeros; otherwise both
        /// bounds are expanded to dense row-major arrays.
        /// </summary>
        private static RangeDomain MkRangedDomain(Matrix lb, Matrix ub)
        {
            // Shapes must agree exactly because each lower bound is paired with the upper bound at
            // the same position.
            if (lb.Dimi != ub.Dimi
                || lb.Dimj != ub.Dimj)
                throw new DimensionError("Mismatching dimensions in domain");
            int[] subi, subj;
            double[] v;
            int[] subi2 = null, subj2 = null;
            double[] v2 = null;

            long retlen;
            int[,] sp;
            double[] lba, uba;

            // Only when both bounds are sparse can the result stay sparse; a single dense side
            // forces the dense path below.
            if (lb.IsSparse() && ub.IsSparse())
            {
                subi = new int[lb.NumNonzeros()];
                subj = new int[lb.NumNonzeros()];
                v = new double[lb.NumNonzeros()];

                subi2 = new int[ub.NumNonzeros()];
                subj2 = new int[ub.NumNonzeros()];
                v2 = new double[ub.NumNonzeros()];

                lb.GetDataAsTriplets(subi, subj, v);
                ub.GetDataAsTriplets(subi2, subj2, v2);

                // The first pass only counts the size of the union of the two index sets, so the
                // output arrays can be allocated at exact length. It walks both triplet lists as
                // if sorted by (row, column), the same ordering the merge below relies on.
                retlen = 0;
                int i = 0, j = 0;
                while (i < subi.Length && j < subi2.Length)
                {
                    // lb's entry comes first in (row, column) order, so it has no ub counterpart
                    // at this position.
                    if (subi[i] < subi2[j]
                        || (subi[i] == subi2[j] && subj[i] < subj2[j]))
                    {
                        retlen++;
                        i++;
                    }
                    else if (subi[i] > subi2[j]
                        || (subi[i] == subi2[j] && subj[i] > subj2[j]))
                    {
                        retlen++;
                        j++;
                    }
                    else
                    {
                        // Same position in both, counted once.
                        retlen++;
                        i++;
                        j++;
                    }
                }
                // Whatever remains in either list after the other runs out has no partner and is
                // added as is.
                retlen += subi.Length - i;
                retlen += subi2.Length - j;

                sp = new int[retlen, 2];
                lba = new double[retlen];
                uba = new double[retlen];

                // dk walks lb's triplets, l walks ub's triplets, and k is the output slot. The
                // merge must visit positions in the same order as the counting pass so k ends at
                // exactly retlen.
                int k = 0, l = 0, dk = 0;

                while (dk < subi.Length)
                {
                    if (l < subi2.Length)
                    {
                        if (subi[dk] < subi2[l]
                            || (subi[dk] == subi2[l] && subj[dk] < subj2[l]))
                        {
                            // Position present only in lb; the missing upper bound is filled with
                            // 0.0, the value an absent sparse entry stands for.
                            sp[k, 0] = subi[dk];
                            sp[k, 1] = subj[dk];
                            lba[k] = v[dk];
                            uba[k] = 0.0;
                            k++;
                            dk++;
                        }
                        else if (subi[dk] > subi2[l]
                            || (subi[dk] == subi2[l] && subj[dk] > subj2[l]))
                        {
                            // Position present only in ub; the lower bound becomes 0.0 for the
                            // same reason.
                            sp[k, 0] = subi2[l];
                            sp[k, 1] = subj2[l];
                            lba[k] = 0.0;
                            uba[k] = v2[l];
                            k++;
                            l++;
                        }
                        else
                        {
                            // Position present in both; the lower and upper values are paired in
                            // one slot.
                            sp[k, 0] = subi2[l];
                            sp[k, 1] = subj2[l];
                            lba[k] = v[dk];
                            uba[k] = v2[l];
                            k++;
                            dk++;
                            l++;
                        }
                    }
                    else
                    {
                        // ub is exhausted, so the remaining lb entries all get an upper bound of
                        // 0.0.
                        sp[k, 0] = subi[dk];
                        sp[k, 1] = subj[dk];
                        lba[k] = v[dk];
                        uba[k] = 0.0;
                        k++;
                        dk++;
                    }
                }
                // Drains the ub entries left after lb ran out. Example: lb nonzeros at (0,1) and
                // (1,0), ub at (1,0) and (2,2) gives 3 slots: (0,1) [lb,0], (1,0) [lb,ub], (2,2)
                // [0,ub].
                while (l < subi2.Length)
                {
                    sp[k, 0] = subi2[l];
                    sp[k, 1] = subj2[l];
                    lba[k] = 0.0;
                    uba[k] = v2[l];
                    k++;
                    l++;
                }
                // The values are indexed by the rows of sp, not by dense position.
                return new RangeDomain(false, lba, uba, new int[] { lb.Dimi, lb.Dimj }, sp, 1);
            }


            // Row-major layout: element (i,j) sits at i*Dimj + j. Example: in a 3x4 matrix, (2,1)
            // maps to 9.
            int irowlen = lb.Dimj;
            int arraylen = lb.Dimi * irowlen;
            double[] lbarray, ubarray;

            if (lb.IsSparse())
            {
                // A freshly allocated array starts zeroed, so entries absent from the sparse
                // matrix become 0.0 bounds.
                lbarray = new double[arraylen];

                subi = new int[lb.NumNonzeros()];
                subj = new int[lb.NumNonzeros()];
                v = new double[lb.NumNonzeros()];
                lb.GetDataAsTriplets(subi, subj, v);
                for (int i = 0; i < subi.Length; i++)
                {
                    lbarray[subi[i] * irowlen + subj[i]] = v[i];
                }
            }
            else
            {
                lbarray = lb.GetDataAsArray();
            }

            if (ub.IsSparse())
            {
                ubarray = new double[arraylen];

                subi = new int[ub.NumNonzeros()];
                subj = new int[ub.NumNonzeros()];
                v = new double[ub.NumNonzeros()];
                ub.GetDataAsTriplets(subi, subj, v);
                for (int i = 0; i < subi.Length; i++)
                {
                    ubarray[subi[i] * irowlen + subj[i]] = v[i];
                }
            }
            else
            {
                ubarray = ub.GetDataAsArray();
            }

            return new RangeDomain(false, lbarray, ubarray, new int[] { lb.Dimi, lb.Dimj }, null, 1);
        }

        /// <summary>
        /// Flattens two equal-shaped 2D bound arrays in row-major order, so element [r,c] lands at
        /// r*columns + c.
        /// </summary>
        private static RangeDomain MkRangedDomain(double[,] lb, double[,] ub)
        {
            // Both arrays must have the same row and column counts so that bounds can be paired
            // element by element.
            if (lb.GetLength(0) != ub.GetLength(0)
                || lb.GetLength(1) != ub.GetLength(1))
                throw new DimensionError("Mismatching dimensions in domain");


            int j = lb.GetLength(1);
            int i = lb.GetLength(0);
            int len = i * j;

            double[] lba = new double[len];
            double[] lbb = new double[len];
            int k = 0;
            for (int t1 = 0, sub1 = lb.GetLength(0); t1 < sub1; t1++)
            {
                for (int t0 = 0, sub0 = lb.GetLength(1); t0 < sub0; t0++)
                {
                    lba[k] = lb[t1, t0];
                    lbb[k] = ub[t1, t0];
                    k++;
                }

            }

            return new RangeDomain(false, lba, lbb, new int[] { i, j }, null, 1);
        }

        /// <summary>
        /// Wraps a matrix as the right-hand side of a linear relation. A sparse matrix keeps only
        /// its nonzeros with an explicit (row, column) pattern; a dense one passes its full
        /// row-major data.
        /// </summary>
        private static LinearDomain MkLinearDomain(RelationKey k, Matrix mx)
        {
            double[] b;
            int[] subi, subj;
            if (mx.IsSparse())
            {
                subi = new int[mx.NumNonzeros()];
                subj = new int[mx.NumNonzeros()];
                b = new double[mx.NumNonzeros()];
                mx.GetDataAsTriplets(subi, subj, b);

                // Converts the parallel triplet index arrays into the n-by-2 pattern layout, with
                // one row per nonzero and b aligned to those rows.
                int[,] sp = new int[subi.Length, 2];
                for (int i = 0, j = subi.Length; i < j; i++)
                {
                    sp[i, 0] = subi[i];
                    sp[i, 1] = subj[i];
                }

                return new LinearDomain(k, false, b, new int[] { mx.Dimi, mx.Dimj }, sp, 1);
            }
            return new LinearDomain(k, false, mx.GetDataAsArray(), new int[] { mx.Dimi, mx.Dimj }, null, 1);
        }

        /// <summary>
        /// Computes the same product of extents as Dimsize, done in long to avoid int overflow.
        /// </summary>
        private static long Prod(int[] dim)
        {
            long res = 1;
            int i = 0, sub = dim.Length;
            for (; i < sub; i++)
            {
                res *= dim[i];
            }
            return res;
        }

        /// <summary>
        /// Validates the inputs before building a range domain. scal marks a scalable domain whose
        /// single range applies to every element, so the equal-length check on the bounds is
        /// skipped for it.
        /// </summary>
        static RangeDomain InRange(bool scal, double[] lb, double[] ub, int[,] sp, int[] dims)
        {
            if (!scal &&
              lb.Length != ub.Length)
                throw new LengthError("Mismatching lengths of upper and lower bounds.");

            // Each sparsity row describes one stored bound, so the row count must equal the number
            // of bounds.
            if (sp != null && sp.GetLength(0) != lb.Length)
                throw new LengthError("Mismatching lengths of upper/lower bounds and sparsity.");

            // This check reads lb by ub's length, so lb must be at least as long as ub. Equal
            // bounds are allowed; a range with lb > ub is rejected.
            for (int i = 0, j = ub.Length; i < j; i++)
            {
                if (lb[i] > ub[i])
                    throw new DomainError("Invalid range specified");
            }

            // Without a sparsity pattern the shape must hold exactly as many elements as there are
            // bounds; with one, the stored count was already checked against the pattern rows.
            if (sp == null && dims != null && Dimsize(dims) != lb.Length)
                throw new LengthError("Mismatching dimensions.");

            return new RangeDomain(scal, lb, ub, dims).Sparse(sp);
        }


        /// <summary>
        /// A domain with the specified sparsity pattern
        /// </summary>
        public static RangeDomain Sparse(RangeDomain rd, int[,] sparsity) { return rd.Sparse(sparsity); }
        /// <summary>
        /// A domain with the specified sparsity pattern
        /// </summary>
        public static RangeDomain Sparse(RangeDomain rd, int[] sparsity) { return rd.Sparse(sparsity); }
        /// <summary>
        /// A domain with the specified sparsity pattern
        /// </summary>
        public static LinearDomain Sparse(LinearDomain ld, int[,] sparsity) { return ld.Sparse(sparsity); }
        /// <summary>
        /// A domain with the specified sparsity pattern
        /// </summary>
        public static LinearDomain Sparse(LinearDomain ld, int[] sparsity) { return ld.Sparse(sparsity); }

        /// <summary>
        /// A integral type of the constraint.
        /// </summary>
        public static RangeDomain Integral(RangeDomain rd) { return rd.Integral(); }

        /// <summary>
        /// A integral type of the constraint.
        /// </summary>
        public static LinearDomain Integral(LinearDomain ld) { return ld.Integral(); }
        /// <summary>
        /// A integral type of the constraint.
        /// </summary>
        public static ConeDomain Integral(ConeDomain c) { return c.Integral(); }
        /// <summary>
        /// Select specific component (axis) of the domain.
        /// </summary>
        public static ConeDomain Axis(
          ConeDomain c,
          int a) { return c.Axis(a); }
        /// <summary>
        /// <para>Defines a sequence of dual power cones, one per row of the parameter array.</para>
        /// </summary>
        public static ConeDomain InDPowerConeSeq(double[,] alphas)
        {
            // Each row of alphas becomes one contiguous block in the flat array, in row-major
            // order.
            int d0 = alphas.GetLength(0);
            int d1 = alphas.GetLength(1);

            double[] alpha = new double[d1 * d0];
            long n = 0;

            for (int i = 0, sub0 = d0; i < sub0; i++)
            {
                for (int j = 0, sub1 = d1; j < sub1; j++)
                {
                    alpha[n] = alphas[i, j];
                    n++;
                }
            }

            return new ConeDomain(QConeKey.InDPowConeSeq, alpha, null);
        }

        /// <summary>
        /// Defines a 3-dimensional power cone sequence domain, where each triple has the same alpha value. The expression must contain 3d values, where d is the the length of the alpha parameter.
        /// </summary>
        public static ConeDomain InDPowerConeSeq(double[] alpha)
        {
            // Each alpha a expands to the pair (a, 1 - a), giving one pair per cone. Example:
            // [0.3, 0.6] becomes [0.3, 0.7, 0.6, 0.4].
            int k = alpha.Length;
            double[] ralpha = new double[2 * k];
            for (int i = 0, sub = k; i < sub; i++)
            {
                ralpha[2 * i] = alpha[i];
                ralpha[2 * i + 1] = 1.0 - alpha[i];
            }
            return new ConeDomain(QConeKey.InDPowConeSeq, ralpha, null);
        }

        /// <summary>
        /// <para>Defines a power cone as a product with the specified shape, placing the cones along the last dimension. Example: with alphas = [a,b] and dims=[2,3], the shape of the resulting domain is [2,3,3], containing two power cones over the second dimension, with parameters a and b, respectively.</para>
        /// </summary>
        public static ConeDomain InDPowerCone(double[] alphas, int[] dims)
        {
            int dimsp_n = 0;
            int idx = 0;
            int len = dims.Length;
            // Copies dims so that later changes to the caller's array do not alter the domain.
            int[] dimsp = new int[len > idx ? len - idx : 0];
            int[] dimsp_final;

            for (int i = idx; i < len; i++)
            {
                dimsp[dimsp_n] = dims[i];
                dimsp_n++;
            }
            dimsp_final = dimsp;

            return new ConeDomain(QConeKey.InDPowCone, alphas, dimsp_final);
        }
        /// <summary>
        /// <para>Defines a product of identically parametrized power cones of the given size in the following way: (alphas[0],1-alphas[0]),(alphas[1],alphas[2]-1],...</para>
        /// </summary>
        public static ConeDomain InDPowerCone(double[] alphas, int m)
        {
            // The shape is m cones of three entries each.
            return new ConeDomain(QConeKey.InDPowCone, alphas, new int[] { m, 3 });
        }

        /// <summary>
        /// <para>Defines a product of identically parametrized power cones</para>
        /// </summary>
        public static ConeDomain InDPowerCone(double[] alphas)
        {
            return new ConeDomain(QConeKey.InDPowCone, alphas, null);
        }

        /// <summary>
        /// <para>Defines a power cone as a product with the specified shape over the last dimension.  Example: with alpha = 0.5 and dims=[2,3], the shape of the resulting domain is [2,3,3], containing two power cones (0.5,0.5;x_0),(0.5,0.5;x_1), where x_0 and x_1 are 3-dimensional slices of the input expression along the second dimension.</para>
        /// </summary>
        public static ConeDomain InDPowerCone(double alpha, int[] dims)
        {
            // A scalar alpha becomes the pair (alpha, 1 - alpha). Example: 0.25 gives [0.25,
            // 0.75].
            double[] alphas = new double[] { alpha, 1.0 - alpha };
            int dimsp_n = 0;
            int idx = 0;
            int len = dims.Length;
            int[] dimsp = new int[len > idx ? len - idx : 0];
            int[] dimsp_final;
            for (int i = idx; i < len; i++)
            {
                dimsp[dimsp_n] = dims[i];
                dimsp_n++;
            }
            dimsp_final = dimsp;

            return new ConeDomain(QConeKey.InDPowCone, alphas, dimsp_final);
        }

        /// <summary>
        /// <para>Defines a product of identically parametrized power cones of the given size.</para>
        /// </summary>
        public static ConeDomain InDPowerCone(double alpha, int m)
        {
            return new ConeDomain(QConeKey.InDPowCone, new double[] { alpha, 1.0 - alpha }, new int[] { m, 3 });
        }

        /// <summary>
        /// <para>Defines a  single 3-dimensional power cone</para>
        /// </summary>
        public static ConeDomain InDPowerCone(double alpha)
        {
            return new ConeDomain(QConeKey.InDPowCone, new double[] { alpha, 1.0 - alpha }, null);
        }

        /// <summary>
        /// <para>Defines a power cone sequence.</para>
        /// </summary>
        public static ConeDomain InPPowerConeSeq(double[,] alphas)
        {
            int d0 = alphas.GetLength(0);
            int d1 = alphas.GetLength(1);

            double[] alpha = new double[d1 * d0];
            long n = 0;

            for (int i = 0, sub0 = d0; i < sub0; i++)
            {
                for (int j = 0, sub1 = d1; j < sub1; j++)
                {
                    alpha[n] = alphas[i, j];
                    n++;
                }
            }

            return new ConeDomain(QConeKey.InPPowConeSeq, alpha, null);
        }

        /// <summary>
        /// <para>Defines a product of 3-dimensional power cone sequences, where each triple has the same alpha value.  The expression must contain 3d values, where d is the the length of the alpha parameter.</para>
        /// </summary>
        public static ConeDomain InPPowerConeSeq(double[] alpha)
        {
            // Each alpha a expands to the pair (a, 1 - a), giving one pair per cone. Example:
            // [0.2] becomes [0.2, 0.8].
            int k = alpha.Length;
            double[] ralpha = new double[2 * k];
            for (int i = 0, sub = k; i < sub; i++)
            {
                ralpha[2 * i] = alpha[i];
                ralpha[2 * i + 1] = 1.0 - alpha[i];
            }
            return new ConeDomain(QConeKey.InPPowConeSeq, ralpha, null);
        }

        /// <summary>
        /// <para>Defines a power cone as a product with the specified shape, placing the cones along the last dimension. Example: with alphas = [a,b] and dims=[2,3], the shape of the resulting domain is [2,3,3], containing two power cones over the second dimension, with parameters a and b, respectively.</para>
        /// </summary>
        public static ConeDomain InPPowerCone(double[] alphas, int[] dims)
        {
            int dimsp_n = 0;
            int idx = 0;
            int len = dims.Length;
            int[] dimsp = new int[len > idx ? len - idx : 0];
            int[] dimsp_final;

            for (int i = idx; i < len; i++)
            {
                dimsp[dimsp_n] = dims[i];
                dimsp_n++;
            }
            dimsp_final = dimsp;

            return new ConeDomain(QConeKey.InPPowCone, alphas, dimsp_final);
        }

        /// <summary>
        /// <para>Defines a product of identically parametrized power cones of the given size in the following way: (alphas[0],1-alphas[0]),(alphas[1],alphas[2]-1],...</para>
        /// </summary>
        public static ConeDomain InPPowerCone(double[] alphas, int m)
        {
            return new ConeDomain(QConeKey.InPPowCone, alphas, new int[] { m, 3 });
        }

        /// <summary>
        /// <para>Defines a product of identically parametrized power cones</para>
        /// </summary>
        public static ConeDomain InPPowerCone(double[] alphas)
        {
            return new ConeDomain(QConeKey.InPPowCone, alphas, null);
        }

        /// <summary>
        /// <para>&gt; Defines a  power cone as a product with the specified shape over the last dimension.  Example: with alpha = 0.5 and dims=[2,3], the shape of the resulting domain is [2,3,3], containing two power cones  (0.5,0.5;x_0),(0.5,0.5;x_1), where x_0 and x_1 are 3-dimensional slices of the input expression along the second dimension.</para>
        /// </summary>
        public static ConeDomain InPPowerCone(double alpha, int[] dims)
        {
            double[] alphas = new double[] { alpha, 1.0 - alpha };
            int dimsp_n = 0;
            int idx = 0;
            int len = dims.Length;
            int[] dimsp = new int[len > idx ? len - idx : 0];
            int[] dimsp_final;
            for (int i = idx; i < len; i++)
            {
                dimsp[dimsp_n] = dims[i];
                dimsp_n++;
            }
            dimsp_final = dimsp;

            return new ConeDomain(QConeKey.InPPowCone, alphas, dimsp_final);
        }

        /// <summary>
        /// <para>Defines a  product of identically parametrized power cones of the given size.</para>
        /// </summary>
        public static ConeDomain InPPowerCone(double alpha, int m)
        {
            return new ConeDomain(QConeKey.InPPowCone, new double[] { alpha, 1.0 - alpha }, new int[] { m, 3 });
        }

        /// <summary>
        /// <para>Defines a  single 3-dimensional power cone</para>
        /// </summary>
        public static ConeDomain InPPowerCone(double alpha)
        {
            return new ConeDomain(QConeKey.InPPowCone, new double[] { alpha, 1.0 - alpha }, null);
        }

        /// <summary>
        /// <para>Defines a product of 3-dimensional dual exponential cones over the given dimensions. For example, InDExpCone([a,b]) defines the set (a0,a1,a2,b0,b1,b2); a0 &gt;= a1*exp(a2-1), a1 &gt; 0, a2 &lt; 1,b0 &gt;= b1*exp(b2-1), b1 &gt; 0, b2 &lt; 1</para>
        /// </summary>
        public static ConeDomain InDExpCone(int[] dims)
        {
            int dimsp_n = 0;
            int idx = 0;
            int len = dims.Length;
            // Copies dims so that later changes to the caller's array do not alter the domain.
            int[] dimsp = new int[len > idx ? len - idx : 0];
            int[] dimsp_final;

            for (int i = idx; i < len; i++)
            {
                dimsp[dimsp_n] = dims[i];
                dimsp_n++;
            }
            dimsp_final = dimsp;

            return new ConeDomain(QConeKey.InDExpCone, dimsp_final);
        }

        /// <summary>
        /// <para>Defines product of identical exponential cones of the given count</para>
        /// </summary>
        public static ConeDomain InDExpCone(int m)
        {
            // The shape is m cones of three entries each.
            return new ConeDomain(QConeKey.InDExpCone, new int[] { m, 3 });
        }

        /// <summary>
        /// <para>Defines a 3-dimensional dual exponential cone</para>
        /// </summary>
        public static ConeDomain InDExpCone()
        {
            // A null shape leaves the size to be inferred from the constrained expression.
            return new ConeDomain(QConeKey.InDExpCone, null);
        }

        /// <summary>
        /// <para>Defines a product of exponential cones over the given dimensions. For example, InPExpCone([a,b]) defines the set (a0,a1,a2,b0,b1,b2); a1*exp(a0/a1) &lt;= a2, a1, a2 &gt; 0,b1*exp(b0/b1) &lt;= b2, b1, b2 &gt; 0</para>
        /// </summary>
        public static ConeDomain InPExpCone(int[] dims)
        {
            int dimsp_n = 0;
            int idx = 0;
            int len = dims.Length;
            int[] dimsp = new int[len > idx ? len - idx : 0];
            int[] dimsp_final;

            for (int i = idx; i < len; i++)
            {
                dimsp[dimsp_n] = dims[i];
                dimsp_n++;
            }
            dimsp_final = dimsp;

            return new ConeDomain(QConeKey.InPExpCone, dimsp_final);
        }

        /// <summary>
        /// <para>Defines product of identical exponential cones of the given count</para>
        /// </summary>
        public static ConeDomain InPExpCone(int m)
        {
            return new ConeDomain(QConeKey.InPExpCone, new int[] { m, 3 });
        }

        /// <summary>
        /// <para>&gt; Defines a 3-dimensional exponential cone</para>
        /// </summary>
        public static ConeDomain InPExpCone()
        {
            return new ConeDomain(QConeKey.InPExpCone, null);
        }

        /// <summary>
        /// <para>&gt; Defines a product of geometric mean cones of the same size. Example: InGenMeanCone([k,n]) defines the domain [k,n] containing n geomteric mean cones over the last dimension. The left-hand side expression must have the same length.</para>
        /// </summary>
        public static ConeDomain InDGeoMeanCone(int[] dims)
        {
            int dimsp_n = 0;
            int idx = 0;
            int len = dims.Length;
            int[] dimsp = new int[len > idx ? len - idx : 0];
            int[] dimsp_final;

            for (int i = idx; i < len; i++)
            {
                dimsp[dimsp_n] = dims[i];
                dimsp_n++;
            }
            dimsp_final = dimsp;

            return new ConeDomain(QConeKey.InDGeoMeanCone, dimsp_final);
        }

        /// <summary>
        /// Defines a geometric cone of the given shape over the last dimension. Example: InDGeoMeanCone(m,n) defines n*m-dimensional domain of n (m-1)-dimensional cones over the last index, and means that an n*m-dimensional vector will be constrained per-cone.
        /// </summary>
        public static ConeDomain InDGeoMeanCone(int m, int n)
        {
            return new ConeDomain(QConeKey.InDGeoMeanCone, new int[] { m, n });
        }

        /// <summary>
        /// <para>Defines a single geometric mean cone of the given size</para>
        /// </summary>
        public static ConeDomain InDGeoMeanCone(int n)
        {
            return new ConeDomain(QConeKey.InDGeoMeanCone, new int[] { n });
        }

        /// <summary>
        /// <para>&gt; Defines a geometric cone of size inferred from the left-hand side of the constraint. Example: if x is a 2-by-3 matrix-valued variable then InDGeoMeanCone() is equivalent to InDGeoMeanCone(3,2)</para>
        /// </summary>
        public static ConeDomain InDGeoMeanCone()
        {
            return new ConeDomain(QConeKey.InDGeoMeanCone, null);
        }

        /// <summary>
        /// <para>&gt; Defines a product of geometric mean cones of the same size. Example: InGenMeanCone([k,n]) defines the domain [k,n] containing n geomteric mean cones over the last dimension. The left-hand side expression must have the same length.</para>
        /// </summary>
        public static ConeDomain InPGeoMeanCone(int[] dims)
        {
            int dimsp_n = 0;
            int idx = 0;
            int len = dims.Length;
            int[] dimsp = new int[len > idx ? len - idx : 0];
            int[] dimsp_final;

            for (int i = idx; i < len; i++)
            {
                dimsp[dimsp_n] = dims[i];
                dimsp_n++;
            }
            dimsp_final = dimsp;

            return new ConeDomain(QConeKey.InPGeoMeanCone, dimsp_final);
        }

        /// <summary>
        /// Defines a geometric cone of the given shape over the last dimension. Example: InGenMeanCone(m,n) defines n*m-dimensional domain of n (m-1)-dimensional cones over the last index, and means that an n*m-dimensional vector will be constrained per-cone.
        /// </summary>
        public static ConeDomain InPGeoMeanCone(int m, int n)
        {
            return new ConeDomain(QConeKey.InPGeoMeanCone, new int[] { m, n });
        }

        /// <summary>
        /// <para>&gt; Defines a single geometric mean cone of the given size</para>
        /// </summary>
        public static ConeDomain InPGeoMeanCone(int n)
        {
            return new ConeDomain(QConeKey.InPGeoMeanCone, new int[] { n });
        }

        /// <summary>
        /// <para>&gt; Defines a geometric cone of size inferred from the left-hand side of the constraint. Example: if x is a 2-by-3 matrix-valued variable then InPGeoMeanCone() is equivalent to InPGeoMeanCone(3,2)</para>
        /// </summary>
        public static ConeDomain InPGeoMeanCone()
        {
            return new ConeDomain(QConeKey.InPGeoMeanCone, null);
        }

        /// <summary>
        /// <para>&gt; Defines a product of rotated cones of the same size. Example: InRotatedQCone([k,n]) defines the domain [k,n] containing n rotated cones over the last dimension. The left-hand side expression must have the same size.</para>
        /// </summary>
        public static ConeDomain InRotatedQCone(int[] dims)
        {
            int dimsp_n = 0;
            int idx = 0;
            int len = dims.Length;
            int[] dimsp = new int[len > idx ? len - idx : 0];
            int[] dimsp_final;

            for (int i = idx; i < len; i++)
            {
                dimsp[dimsp_n] = dims[i];
                dimsp_n++;
            }
            dimsp_final = dimsp;

            return new ConeDomain(QConeKey.InRotatedQCone, dimsp_final);
        }

        /// <summary>
        /// <para>&gt; Defines a rotated cone of the given shape over the last dimension. Example:  InRotatedQCone(m,n) defines n*m-dimensional domain of n (m-2)-dimensional rotated cones over the last index, and means that an n*m-dimensional vector will be constrained per-cone</para>
        /// </summary>
        public static ConeDomain InRotatedQCone(int m, int n)
        {
            return new ConeDomain(QConeKey.InRotatedQCone, new int[] { m, n });
        }

        /// <summary>
        /// <para>&gt; Defines a single rotated cone of the given size</para>
        /// </summary>
        public static ConeDomain InRotatedQCone(int n)
        {
            return new ConeDomain(QConeKey.InRotatedQCone, new int[] { n });
        }

        /// <summary>
        /// <para>&gt; Defines a rotated cone of size inferred from the left-hand side of the constraint. Example: if x is a 2-by-3 matrix-valued variable then InRotatedQCone() is equivalent to InRotatedQCone(3,2)</para>
        /// </summary>
        public static ConeDomain InRotatedQCone()
        {
            return new ConeDomain(QConeKey.InRotatedQCone, null);
        }

        /// <summary>
        /// <para>&gt; &gt; Defines a product of quadratic cones of the same size. Example: InQCone([k,n]) defines the domain [k,n] containing n quadratic cones over the last dimension. The left-hand side expression must have the same size.</para>
        /// </summary>
        public static ConeDomain InQCone(int[] dims)
        {
            int dimsp_n = 0;
            int idx = 0;
            int len = dims.Length;
            int[] dimsp = new int[len > idx ? len - idx : 0];
            int[] dimsp_final;

            for (int i = idx; i < len; i++)
            {
                dimsp[dimsp_n] = dims[i];
                dimsp_n++;
            }
            dimsp_final = dimsp;

            return new ConeDomain(QConeKey.InQCone, dimsp_final);
        }

        /// <summary>
        /// <para>&gt; Defines a quadratic cone of the given shape over the last dimension. Example: InQCone(m,n) defines n*m-dimensional domain of n (m-1)-dimensional quadratic cones over the last index, and means that an n*m-dimensional vector will be constrained per-cone.</para>
        /// </summary>
        public static ConeDomain InQCone(int m, int n)
        {
            return new ConeDomain(QConeKey.InQCone, new int[] { m, n });
        }

        /// <summary>
        /// <para>&gt; Defines a single quadratic cone of the given size</para>
        /// </summary>
        public static ConeDomain InQCone(int n)
        {
            return new ConeDomain(QConeKey.InQCone, new int[] { n });
        }

        /// <summary>
        /// <para>&gt; Defines a quadratic cone of size inferred from the left-hand side of the constraint. Example: if x is a 2-by-3 matrix-valued variable then InQCone() is equivalent to InQCone(3,2)</para>
        /// </summary>
        public static ConeDomain InQCone()
        {
            return new ConeDomain(QConeKey.InQCone, null);
        }

        /// <summary>
        /// <para>Defines a product of symmetric matrices over the last two dimensions of the expression that must have the symmetric shape. Example: If X is a k-by-2-by-2 symmetric variable, then X.InPSDCone() indicates that and X contains 2 symmetric PSD cones of order k. The SVEC refers to the way symmetric matrices are vectorized without duplicating off-diagonal entries.</para>
        /// </summary>
        public static ConeDomain InSVecPSDCone(int[] dims)
        {
            // dims is stored as given, with no copy, unlike the other array-shape constructors in
            // this class.
            return new ConeDomain(QConeKey.InSVecPSDCone, dims);
        }

        /// <summary>
        /// <para>Defines a product of symmetric matrices of the given size over the last three dimensions of the expression. The SVEC refers to the way symmetric matrices are vectorized without duplicating off-diagnoal entries.</para>
        /// </summary>
        public static ConeDomain InSVecPSDCone(int d1, int d2)
        {
            return new ConeDomain(QConeKey.InSVecPSDCone, new int[] { d1, d2 });
        }

        /// <summary>
        /// <para>Defines a  symmetric matrix of the given size.  The SVEC refers to the way symmetric matrices are vectorized without duplicating off-diagnoal entries.</para>
        /// </summary>
        public static ConeDomain InSVecPSDCone(int n)
        {
            return new ConeDomain(QConeKey.InSVecPSDCone, new int[] { n });
        }

        /// <summary>
        /// <para>&gt; Defines a  symmetric matrix whose size is inferred from the shape of the expression. Example: if x is a matrix-valued variable of size 3-by-3, then x.InSVecPSDCone() is equivalent to x.InSVecPSDCone(3). The SVEC refers to the way symmetric matrices are vectorized without duplicating off-diagnoal entries.</para>
        /// </summary>
        public static ConeDomain InSVecPSDCone()
        {
            return new ConeDomain(QConeKey.InSVecPSDCone, null);
        }

        /// <summary>
        /// <para>Defines a product of lower-triangular matrices of the specified size over the range of last dimensions of the expression. Example: if x is variable of size 10 and he desired variable has size (3,3), then x.IsTrilPSD(3,3) states that the first 6 entries of x must be the lower triangular part of a 3x3 Cholesky factor.</para>
        /// </summary>
        public static PSDDomain IsTrilPSD(int n, int m)
        {
            // The shape is m stacked n-by-n matrices. The trailing arguments differ from the
            // single-matrix form below (0, 1), which matches the matrix axes sitting one position
            // later when a leading count is present.
            return new PSDDomain(PSDKey.IsTrilPSD, new int[] { m, n, n }, 1, 2);
        }

        /// <summary>
        /// <para>Defines a  lower-triangular matrix of the specified size. Example: if x is variable of size 6, then x.IsTrilPSD(3) states that the first 6 entries of x must be the lower triangular part of a 3x3 Cholesky factor.</para>
        /// </summary>
        public static PSDDomain IsTrilPSD(int n)
        {
            return new PSDDomain(PSDKey.IsTrilPSD, new int[] { n, n }, 0, 1);
        }

        /// <summary>
        /// <para>&gt; Defines a  lower-triangular matrix whose size is inferred from the shape of the expression. Example: if x is a variable of size 10 and the desired size is (3,3) then x.InPSDCone() states that the first 6 entries of x must form lower triangular part of a Cholesky factor.</para>
        /// </summary>
        public static PSDDomain IsTrilPSD()
        {
            return new PSDDomain(PSDKey.IsTrilPSD);
        }

        /// <summary>
        /// <para>Defines a product of symmetric matrices of the specified size over the range of last dimensions of the expression. Example: if x is variable of size 10 and he desired variable has size (2,3), then x.InPSDCone(3,2) states that the first 6 entries of x must be a symmetric positive matrix imvolving the first 3 entries of x in its leftmost upper corner.</para>
        /// </summary>
        public static PSDDomain InPSDCone(int n, int m)
        {
            // The shape is m stacked n-by-n blocks; n gives the matrix order.
            return new PSDDomain(PSDKey.IsSymPSD, new int[] { m, n, n });
        }

        /// <summary>
        /// <para>&gt; Defines a single symmetric positive semidefinite matrix cone of the specified size.  Example: if x is variable of size 10, then x.InPSDCone(3) states that the first 6 entries of x must be a symmetric positive matrix imvolving the first 3 entries of x in its leftmost upper corner.</para>
        /// </summary>
        public static PSDDomain InPSDCone(int n)
        {
            return new PSDDomain(PSDKey.IsSymPSD, new int[] { n, n });
        }

        /// <summary>
        /// <para>&gt; Defines a  symmetric positive semidefinite matrix cone whose size is inferred from the shape of the expression. Example: if x is a variable of size 6, then x.InPSDCone() states that the first 6 entries of x represent a symmetric positive matrix of size 3-by-3.</para>
        /// </summary>
        public static PSDDomain InPSDCone()
        {
            return new PSDDomain(PSDKey.IsSymPSD);
        }

        /// <summary>
        /// <para>Integer binary domain</para>
        /// </summary>
        public static RangeDomain Binary()
        {
            // A binary value is a [0, 1] range restricted to integers.
            return InRange(0.0, 1.0).Integral();
        }

        /// <summary>
        /// <para>Integer binary domain</para>
        /// </summary>
        public static RangeDomain Binary(int[] dims)
        {
            return InRange(0.0, 1.0, dims).Integral();
        }

        /// <summary>
        /// <para>Integer binary domain</para>
        /// </summary>
        public static RangeDomain Binary(int m, int n)
        {
            return InRange(0.0, 1.0, new int[] { m, n }).Integral();
        }

        /// <summary>
        /// <para>Integer binary domain</para>
        /// </summary>
        public static RangeDomain Binary(int n)
        {
            return InRange(0.0, 1.0, new int[] { n }).Integral();
        }

        /// <summary>
        /// <para>Defines a product of ranges</para>
        /// </summary>
        public static RangeDomain InRange(Matrix lbm, Matrix ubm)
        {
            return MkRangedDomain(lbm, ubm);
        }

        /// <summary>
        /// <para>Defines a product of ranges</para>
        /// </summary>
        public static RangeDomain InRange(double[,] lba, double[,] uba)
        {
            return MkRangedDomain(lba, uba);
        }

        /// <summary>
        /// <para>Defines a product of ranges</para>
        /// </summary>
        public static RangeDomain InRange(double[] lba, double[] uba, int[] dims)
        {
            // No validation is done here; lengths and ordering are not checked, unlike in the
            // InRange helper with a sparsity pattern.
            return new RangeDomain(false, lba, uba, dims);
        }
        /// <summary>
        /// <para>Defines a product of ranges with lower bounds given by an array and with a common upper bound</para>
        /// </summary>
        public static RangeDomain InRange(double[] lba, double ub, int[] dims)
        {
            int n_ubarray = 0;
            int idx = 0;
            int len = lba.Length;
            // The common upper bound is repeated so that there is one entry per lower bound.
            double[] ubarray = new double[len > idx ? len - idx : 0];
            double[] ubarray_final;

            for (int i = idx; i < len; i++)
            {
                ubarray[n_ubarray] = ub;
                n_ubarray++;
            }
            ubarray_final = ubarray;

            return new RangeDomain(false, lba, ubarray_final, dims);
        }
        /// <summary>
        /// <para>Defines a product of ranges with a common lower bound and with upper bounds given by an array</para>
        /// </summary>
        public static RangeDomain InRange(double lb, double[] uba, int[] dims)
        {
            int n_lbarray = 0;
            int idx = 0;
            int len = uba.Length;
            // The common lower bound is repeated so that there is one entry per upper bound.
            double[] lbarray = new double[len > idx ? len - idx : 0];
            double[] lbarray_final;

            for (int i = idx; i < len; i++)
            {
                lbarray[n_lbarray] = lb;
                n_lbarray++;
            }
            lbarray_final = lbarray;

            return new RangeDomain(false, lbarray_final, uba, dims);
        }
        /// <summary>
        /// <para>Defines a product of ranges with common lower and upper bounds</para>
        /// </summary>
        public static RangeDomain InRange(double lb, double ub, int[] dims)
        {
            return new RangeDomain(false, lb, ub, dims);
        }

        /// <summary>
        /// <para>Defines a product of ranges of size inferred from the length of the arrays</para>
        /// </summary>
        public static RangeDomain InRange(double[] lba, double[] uba)
        {
            return new RangeDomain(false, lba, uba, new int[] { lba.Length });
        }
        /// <summary>
        /// <para>Defines a product of ranges of size inferred from the length of the lower bound array and with a common upper bound</para>
        /// </summary>
        public static RangeDomain InRange(double[] lba, double ub)
        {
            int n_ubarray = 0;
            int idx = 0;
            int len = lba.Length;
            double[] ubarray = new double[len > idx ? len - idx : 0];
            double[] ubarray_final;

            for (int i = idx; i < len; i++)
            {
                ubarray[n_ubarray] = ub;
                n_ubarray++;
            }
            ubarray_final = ubarray;

            int[] dims = new int[] { lba.Length };
            return new RangeDomain(false, lba, ubarray_final, dims);
        }
        /// <summary>
        /// <para>&gt; Defines a product of ranges of size inferred from the length of the upper bound array and with a common lower bound</para>
        /// </summary>
        public static RangeDomain InRange(double lb, double[] uba)
        {
            int n_lbarray = 0;
            int idx = 0;
            int len = uba.Length;
            double[] lbarray = new double[len > idx ? len - idx : 0];
            double[] lbarray_final;

            for (int i = idx; i < len; i++)
            {
                lbarray[n_lbarray] = lb;
                n_lbarray++;
            }
            lbarray_final = lbarray;

            int[] dims = new int[] { uba.Length };
            return new RangeDomain(false, lbarray_final, uba, dims);
        }
        /// <summary>
        /// <para>Defines a scalable range</para>
        /// </summary>
        public static RangeDomain InRange(double lb, double ub)
        {
            // A scalable single range with no shape; it applies to every element of whatever
            // expression it constrains.
            return new RangeDomain(true, new double[] { lb }, new double[] { ub }, null);
        }

        /// <summary>
        /// <para>Defines a product of lower-bounded inequalities</para>
        /// </summary>
        public static LinearDomain GreaterThan(Matrix mx)
        {
            return MkLinearDomain(RelationKey.GreaterThan, mx);
        }
        /// <summary>
        /// <para>Defines a product of lower-bounded inequalities</para>
        /// </summary>
        public static LinearDomain GreaterThan(double[] a1, int[] dims)
        {
            // The input is copied so the caller can reuse or modify a1 without affecting the
            // domain.
            return new LinearDomain(RelationKey.GreaterThan, false, Utils.Tools.Arraycopy(a1), dims);
        }
        /// <summary>
        /// Defines a product of lower-bounded inequalities.
        /// </summary>
        public static LinearDomain GreaterThan(double[,] a2)
        {
            // Flattens row-major through a buffer that doubles when full, then trims it to the
            // element count. An empty array yields a zero-length bound.
            int n = 0;
            double[] tmp1 = new double[1024];
            for (int i = 0, sub1 = a2.GetLength(0); i < sub1; i++)
            {
                for (int j = 0, sub2 = a2.GetLength(1); j < sub2; j++)
                {
                    if (n >= tmp1.Length)
                    {
                        double[] newarray = new double[tmp1.Length * 2];
                        Array.Copy(tmp1, 0, newarray, 0, tmp1.Length);
                        tmp1 = newarray;
                    }
                    tmp1[n] = a2[i, j];
                    n++;
                }
            }
            // Shrinks the buffer to exactly n entries so the bound count matches rows times
            // columns.
            if (tmp1.Length > n)
            {
                double[] newarray = new double[n];
                Array.Copy(tmp1, 0, newarray, 0, n);
                tmp1 = newarray;
            }

            double[] lb = tmp1;
            int[] dims = new int[] { a2.GetLength(0), a2.GetLength(1) };
            return new LinearDomain(RelationKey.GreaterThan, false, lb, dims);
        }

        /// <summary>
        /// <para>Defines a product of lower-bounded inequalities</para>
        /// </summary>
        public static LinearDomain GreaterThan(double[] a1)
        {
            return new LinearDomain(RelationKey.GreaterThan, false,
              Utils.Tools.Arraycopy(a1), new int[] { a1.Length });
        }
        /// <summary>
        /// <para>Defines a product of lower-bounded inequalities with a common lower bound</para>
        /// </summary>
        public static LinearDomain GreaterThan(double b, int[] dims)
        {
            int index = 0;
            long idx = 0;
            // Fills one copy of b per element of the shape, with the count taken as the long
            // product of dims.
            long len = Prod(dims);

            double[] lb_final = new double[len > idx ? len - idx : 0];
            double[] lb;

            for (long i = idx; i < len; i++)
            {
                lb_final[index] = b;
                index++;
            }
            lb = lb_final;
            return new LinearDomain(RelationKey.GreaterThan, false, lb, dims);
        }
        /// <summary>
        /// <para>Defines a product of lower-bounded inequalities with a common lower bound</para>
        /// </summary>
        public static LinearDomain GreaterThan(double b, int m, int n)
        {
            int index = 0;
            int idx = 0;
            // Fills m*n copies of b; the product is computed in int.
            int len = n * m;

            double[] lb_final = new double[len > idx ? len - idx : 0];
            double[] lb;
            int[] dims_final;
            for (int i = idx; i < len; i++)
            {
                lb_final[index] = b;
                index++;
            }
            lb = lb_final;
            dims_final = new int[] { m, n };

            return new LinearDomain(RelationKey.GreaterThan, false, lb, dims_final);
        }
        /// <summary>
        /// <para>Defines a product of lower-bounded inequalities with a common lower bound</para>
        /// </summary>
        public static LinearDomain GreaterThan(double b, int n)
        {
            int index = 0;
            int idx = 0;
            int len = n;
            double[] lb_final = new double[len > idx ? len - idx : 0];
            double[] lb;
            int[] dims_final;
            for (int i = idx; i < len; i++)
            {
                lb_final[index] = b;
                index++;
            }
            lb = lb_final;
            dims_final = new int[] { n };

            return new LinearDomain(RelationKey.GreaterThan, false, lb, dims_final);
        }

        /// <summary>
        /// <para>Defines a single lower-bounded inequality</para>
        /// </summary>
        public static LinearDomain GreaterThan(double b)
        {
            return new LinearDomain(RelationKey.GreaterThan, true, new double[] { b }, null);
        }

        /// <summary>
        /// <para>Defines a product of upper-bounded inequalities</para>
        /// </summary>
        public static LinearDomain LessThan(Matrix mx)
        {
            return MkLinearDomain(RelationKey.LessThan, mx);
        }
        /// <summary>
        /// <para>Defines a product of upper-bounded inequalities</para>
        /// </summary>
        public static LinearDomain LessThan(double[] a1, int[] dims)
        {
            return new LinearDomain(RelationKey.LessThan, false, Utils.Tools.Arraycopy(a1), dims);
        }
        /// <summary>
        /// Defines a product of upper-bounded inequalities.
        /// </summary>
        public static LinearDomain LessThan(double[,] a2)
        {
            int n = 0;
            double[] tmp1 = new double[1024];
            for (int i = 0, sub1 = a2.GetLength(0); i < sub1; i++)
            {
                for (int j = 0, sub2 = a2.GetLength(1); j < sub2; j++)
                {
                    if (n >= tmp1.Length)
                    {
                        double[] newarray = new double[tmp1.Length * 2];
                        Array.Copy(tmp1, 0, newarray, 0, tmp1.Length);
                        tmp1 = newarray;
                    }
                    tmp1[n] = a2[i, j];
                    n++;
                }
            }
            if (tmp1.Length > n)
            {
                double[] newarray = new double[n];
                Array.Copy(tmp1, 0, newarray, 0, n);
                tmp1 = newarray;
            }

            double[] lb = tmp1;
            int[] dims = new int[] { a2.GetLength(0), a2.GetLength(1) };
            return new LinearDomain(RelationKey.LessThan, false, lb, dims);
        }

        /// <summary>
        /// <para>Defines a product of upper-bounded inequalities</para>
        /// </summary>
        public static LinearDomain LessThan(double[] a1)
        {
            return new LinearDomain(RelationKey.LessThan, false, Utils.Tools.Arraycopy(a1), new int[] { a1.Length });
        }
        /// <summary>
        /// <para>Defines a product of upper-bounded inequalities with a common upper bound</para>
        /// </summary>
        public static LinearDomain LessThan(double b, int[] dims)
        {
            return new LinearDomain(RelationKey.LessThan, false, Utils.Tools.Makevector(b, (int)Prod(dims)), dims);
        }
        /// <summary>
        /// <para>Defines a product of upper-bounded inequalities with a common upper bound</para>
        /// </summary>
        public static LinearDomain LessThan(double b, int m, int n)
        {
            return new LinearDomain(RelationKey.LessThan, false, Utils.Tools.Makevector(b, m * n), new int[] { m, n });
        }
        /// <summary>
        /// <para>Defines a product of upper-bounded inequalities with a common upper bound</para>
        /// </summary>
        public static LinearDomain LessThan(double b, int n)
        {
            return new LinearDomain(RelationKey.LessThan, false, Utils.Tools.Makevector(b, n), new int[] { n });
        }

        /// <summary>
        /// <para>Defines a single upper-bounded inequality</para>
        /// </summary>
        public static LinearDomain LessThan(double b)
        {
            return new LinearDomain(RelationKey.LessThan, true, new double[] { b }, null);
        }

        /// <summary>
        /// <para>Defines a product of equality constraints of given size.</para>
        /// </summary>
        public static LinearDomain EqualsTo(Matrix mx)
        {
            return MkLinearDomain(RelationKey.EqualsTo, mx);
        }
        /// <summary>
        /// <para>Defines a product of equality constraints of given size.</para>
        /// </summary>
        public static LinearDomain EqualsTo(double[] a1, int[] dims)
        {
            return new LinearDomain(RelationKey.EqualsTo, false, Utils.Tools.Arraycopy(a1), dims);
        }
        /// <summary>
        /// Defines a product of equality constraints in 2 dimensions. The dimensions are inferred from the array.
        /// </summary>
        public static LinearDomain EqualsTo(double[,] a2)
        {
            int n = 0;
            double[] tmp1 = new double[1024];
            for (int i = 0, sub1 = a2.GetLength(0); i < sub1; i++)
            {
                for (int j = 0, sub2 = a2.GetLength(1); j < sub2; j++)
                {
                    if (n >= tmp1.Length)
                    {
                        double[] newarray = new double[tmp1.Length * 2];
                        Array.Copy(tmp1, 0, newarray, 0, tmp1.Length);
                        tmp1 = newarray;
                    }
                    tmp1[n] = a2[i, j];
                    n++;
                }
            }
            if (tmp1.Length > n)
            {
                double[] newarray = new double[n];
                Array.Copy(tmp1, 0, newarray, 0, n);
                tmp1 = newarray;
            }

            double[] lb = tmp1;
            int[] dims = new int[] { a2.GetLength(0), a2.GetLength(1) };
            return new LinearDomain(RelationKey.EqualsTo, false, lb, dims);
        }

        /// <summary>
        /// <para>Defines a product of equality constraints with the given dimensions</para>
        /// </summary>
        public static LinearDomain EqualsTo(double[] a1)
        {
            return new LinearDomain(RelationKey.EqualsTo, false,
              Utils.Tools.Arraycopy(a1),
                new int[] { a1.Length }
            );
        }
        /// <summary>
        /// <para>Defines a product of equality constraints of given size with a common value.</para>
        /// </summary>
        public static LinearDomain EqualsTo(double b, int[] dims)
        {
            return new LinearDomain(RelationKey.EqualsTo, false, Utils.Tools.Makevector(b, (int)Prod(dims)), dims);
        }
        /// <summary>
        /// <para>Defines a matrix of equality constraints with a common bound value.</para>
        /// </summary>
        public static LinearDomain EqualsTo(double b, int m, int n)
        {
            return new LinearDomain(RelationKey.EqualsTo, false, Utils.Tools.Makevector(b, m * n), new int[] { m, n });
        }
        /// <summary>
        /// <para>Defines a vector of  equality constraints of given size with a common value.</para>
        /// </summary>
        public static LinearDomain EqualsTo(double b, int n)
        {
            return new LinearDomain(RelationKey.EqualsTo, false, Utils.Tools.Makevector(b, n), new int[] { n });
        }

        /// <summary>
        /// <para>Defines a single equality constraints with a fixed bound.</para>
        /// </summary>
        public static LinearDomain EqualsTo(double b)
        {
            return new LinearDomain(RelationKey.EqualsTo, true, new double[] { b }, null);
        }

        /// <summary>
        /// <para>Defines an ublounded scalable domain</para>
        /// </summary>
        public static LinearDomain Unbounded(int[] dims)
        {
            int n_ubarray = 0;
            int idx = 0;
            int len = dims.Length;
            // Copies dims so that later changes to the caller's array do not alter the domain; a
            // free domain carries no bound values.
            int[] ubarray = new int[len > idx ? len - idx : 0];
            int[] ubarray_final;

            for (int i = idx; i < len; i++)
            {
                ubarray[n_ubarray] = dims[i];
                n_ubarray++;
            }
            ubarray_final = ubarray;

            return new LinearDomain(RelationKey.IsFree, false, null, ubarray_final);
        }
        /// <summary>
        /// <para>Defines an ublounded scalable domain</para>
        /// </summary>
        public static LinearDomain Unbounded(int m, int n)
        {
            return new LinearDomain(RelationKey.IsFree, false, null, new int[] { m, n });
        }
        /// <summary>
        /// <para>Defines an ublounded scalable domain</para>
        /// </summary>
        public static LinearDomain Unbounded(int n)
        {
            return new LinearDomain(RelationKey.IsFree, false, null, new int[] { n });
        }

        /// <summary>
        /// <para>Defines an ublounded scalable domain</para>
        /// </summary>
        public static LinearDomain Unbounded()
        {
            // A scalable free domain whose size is inferred from the constrained expression.
            return new LinearDomain(RelationKey.IsFree, true, null, null);
        }
    } // end of class Domain 
} // end of namespace evnerel.fusion
