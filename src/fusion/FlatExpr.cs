/*
 * Holds a sparse list of affine expressions in compressed-row form. The primary constructor checks
 * that the arrays agree in length and records the entry count from the last pointer, the copying
 * constructor builds a new instance from an existing one, and Size and ToString read the arrays
 * back.
 */
namespace evnerel.fusion
{
    using Utils;

    /// <summary>
    /// A fully linearized expression.
    /// Given as the constant shape, and for each k:
    ///  - Bfix[k]:         Constant term
    ///  - [Ptrb[k],Ptrb[k+1]-1]: the range of entries in responsible for afine expr k.
    ///  - For each j in this range.
    ///   + Subj[j]         Index of column k.
    ///   + Cof[j]          Value in column k.
    ///  - Inst[k]          Parameter instance number. 
    /// </summary>
    public class FlatExpr
    {
        public long[] Inst;
        public int[] Shape;
        public long Nnz;
        public double[] Cof;
        public long[] Subj;
        public long[] Ptrb;
        public double[] Bfix;

        public FlatExpr(FlatExpr e)
        {
            // Bfix, Ptrb, Subj and Cof go through Tools.Arraycopy, while Shape and Inst below are
            // assigned directly, so both instances hold the same Shape and Inst arrays.
            Bfix = Tools.Arraycopy(e.Bfix);
            Ptrb = Tools.Arraycopy(e.Ptrb);
            Subj = Tools.Arraycopy(e.Subj);
            Cof = Tools.Arraycopy(e.Cof);
            Nnz = e.Nnz;
            Shape = e.Shape;
            Inst = e.Inst;
        }

        /// <summary>
        /// Primary constructor
        /// </summary>
        public FlatExpr(double[] bfix_, long[] ptrb_, long[] subj_, double[] cof_, int[] shape_, long[] inst_)
        {
            // Bfix may be null; when given it needs one entry per expression, which is one less
            // than the length of Ptrb.
            if (bfix_ != null && bfix_.Length != ptrb_.Length - 1)
                throw new SparseFormatError("Mismatching lengths of bfix and ptrb");

            if (cof_ == null || (subj_ == null || subj_.Length != cof_.Length))
                throw new SparseFormatError("Mismatching lengths of subj and cof");

            // The shape is only checked when present, and when Inst is given the element count of
            // the shape is not compared with Ptrb at all.
            if (shape_ != null)
            {
                if (inst_ != null)
                {
                    if (inst_.Length != ptrb_.Length - 1)
                        throw new SparseFormatError("Mismatching lengths of inst and ptrb");
                }
                else
                {
                    if (Set.Size(shape_) != ptrb_.Length - 1)
                    {
                        throw new SparseFormatError("Mismatching shape and ptrb");
                    }
                }
            }

            Bfix = bfix_;
            Ptrb = ptrb_;
            Subj = subj_;
            Cof = cof_;
            // The last pointer is the total entry count, e.g. Ptrb {0,2,3} gives Nnz 3.
            Nnz = Ptrb[Ptrb.Length - 1];
            Shape = shape_;
            Inst = inst_;
        }

        public override string ToString()
        {
            StringBuffer s = new StringBuffer();
            s.A("FlatExpr:").Lf();
            s.A("+-----------------").Lf();
            s.A("").A(Ptrb.Length).A("] = ").A(Ptrb).Lf();
            s.A("| subj[").A(Subj.Length).A("] = ").A(Subj).Lf();
            s.A("| cof [").A(Cof.Length).A("] = ").A(Cof).Lf();
            s.A("| bfix[");
            if (Bfix != null) s.A(Bfix.Length);
            s.A("] = ").A(Bfix).Lf();
            s.A("| inst[");
            if (Inst != null) s.A(Inst.Length);
            s.A("] = ").A(Inst).Lf();
            s.A("+-----------------");
            return s.ToString();
        }

        /// <summary>
        /// Counts expressions from the pointer array, e.g. Ptrb {0,2,3} gives 2.
        /// </summary>
        public virtual int Size() { return Ptrb.Length - 1; }
    }
}
