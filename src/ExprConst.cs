/*
 * Builds a model-less constant expression from the values in Bfix, optionally placed at the linear
 * positions listed in Sparsity. Eval writes one element per value: a nonzero value becomes a
 * single entry with index 0 and the value as coefficient, and a zero value leaves the element
 * empty. Both constructors check lengths and index ranges through Validate.
 */
namespace evnerel
{
    namespace fusion
    {
        public sealed class ExprConst : BaseExpression
        {
            /// <summary>
            /// Linear positions of the values, or null when there is one value per position of the
            /// shape.
            /// </summary>
            private long[] Sparsity;
            private double[] Bfix;
            public ExprConst(int[] shape, long[] sparsity, double[] bfix)
              : base(null, shape)
            {
                this.Bfix = evnerel.fusion.Utils.Tools.Arraycopy(bfix);
                this.Sparsity = sparsity != null ? evnerel.fusion.Utils.Tools.Arraycopy(sparsity) : null;
                Validate(shape, bfix, sparsity);
            }

            /// <summary>
            /// Scalar form: the value is repeated once per sparsity entry, or once per position of
            /// the shape when sparsity is null. For example, shape [2,3] without sparsity gives six
            /// copies.
            /// </summary>
            public ExprConst(int[] shape, long[] sparsity, double bfix)
              : base(null, shape)
            {
                long nbfix = sparsity != null ? sparsity.Length : Set.Size(shape);
                double[] bfixs = new double[nbfix > 0 ? nbfix : 0];
                for (long i = 0; i < nbfix; ++i)
                    bfixs[i] = bfix;
                this.Bfix = bfixs;
                this.Sparsity = sparsity != null ? evnerel.fusion.Utils.Tools.Arraycopy(sparsity) : null;
                Validate(shape, this.Bfix, sparsity);
            }

            public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
            {
                int[] shape = GetShape();
                int nd = shape.Length;

                // nzc is the entry count to allocate; a value is an entry unless it is exactly
                // zero, and NaN counts as nonzero.
                int nzc = 0;
                for (int i = 0, _i_ub = Bfix.Length; i < _i_ub; ++i)
                    if (!(Bfix[i] <= 0.0) || !(Bfix[i] >= 0.0)) ++nzc;

                int nelem = Bfix.Length;
                // Sparsity is written out unless it lists every position of the shape in natural order;
                // such a full list is treated as dense.
                bool spa = Sparsity != null && Sparsity.Length < Set.Size(shape);
                // Example: shape [3] with Sparsity [0,2,1] has full length but is not in natural
                // order, so it stays sparse.
                if (!spa && Sparsity != null)
                    for (int i = 0, _i_ub = Sparsity.Length; i < _i_ub && !spa; ++i)
                        spa = Sparsity[i] != i;

                rs.Alloc_expr(nd, nelem, nzc, spa, 0);
                int shape_base = rs.Shape_base;
                int ptr_base = rs.Ptr_base;
                int sp_base = rs.Sp_base;
                int nidxs_base = rs.Nidxs_base;
                int cof_base = rs.Cof_base;
                int[] ws_i32 = rs.I32;
                long[] ws_i64 = rs.I64;
                double[] ws_f64 = rs.F64;

                for (int i = 0, _i_ub = nd; i < _i_ub; ++i) ws_i32[shape_base + i] = shape[i];

                int k = 0;
                ws_i32[ptr_base + 0] = 0;

                if (spa)
                {
                    for (int i = 0, _i_ub = nelem; i < _i_ub; ++i)
                        ws_i64[sp_base + i] = Sparsity[i];
                }

                for (int i = 0, _i_ub = nelem; i < _i_ub; ++i)
                {
                    if (!(Bfix[i] <= 0.0) || !(Bfix[i] >= 0.0))
                    {
                        ws_i64[nidxs_base + k] = 0;
                        ws_f64[cof_base + k] = Bfix[i];
                        ++k;
                    }
                    // ptr closes each element after zero or one entries.
                    ws_i32[ptr_base + i + 1] = k;
                }
            }

            public override void Recursive_eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
            {
                Eval(rs, ws, xs, cache_eval);
            }

            /// <summary>
            /// With sparsity, requires one value per listed position and every position in [0,
            /// size); without it, requires exactly one value per position of the shape.
            /// </summary>
            private static void Validate(int[] shape, double[] bfix, long[] sparsity)
            {
                long size = Set.Size(shape);
                if (sparsity != null)
                {
                    if (sparsity.Length != bfix.Length) throw new LengthError("Mismatching data lengths");
                    bool xc = false;
                    for (int i = 0, _i_ub = sparsity.Length; i < _i_ub; ++i)
                        xc = xc || (sparsity[i] < 0 || sparsity[i] >= size);
                    if (xc) throw new IndexError("Invalid sparsity index");
                }
                else if (bfix.Length != size) throw new LengthError("Mismatching data length");
            }

            public override string ToString()
            {
                return "ExprConst()";
            }
        }
    }
}
