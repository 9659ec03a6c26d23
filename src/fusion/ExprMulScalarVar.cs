/*
 * Builds the product of a constant sparse matrix M, given as (row, column, value) triplets, with a
 * single scalar variable x. The public constructor passes the triplets through Tools.Arraycopy to
 * the unchecked constructor, then validates them. Eval turns each stored nonzero of M into one
 * output element holding the single term Mcof[k]*x.
 */
using evnerel.fusion.Utils;
namespace evnerel.fusion {
  /// <summary>
  /// Expression representing <c>M * x</c>, where <c>x</c> is a scalar variable.
  /// </summary>
  public class ExprMulScalarVar : BaseExpression
  {
    private /*final*/ Variable X;
    private /*final*/ double[] Mcof;
    /// <summary>
    /// Msubi, Msubj and Mcof are parallel arrays with one slot per stored nonzero of M.
    /// </summary>
    private /*final*/ int[] Msubj;
    private /*final*/ int[] Msubi;
    private /*final*/ int Mdimj;
    private /*final*/ int Mdimi;

    /// <summary>
    /// Construct an expression representing multiplication <c>M*X</c>.
    /// </summary>
    public ExprMulScalarVar(int mdimi, int mdimj, int[] msubi, int[] msubj, double[] mcof, Variable x)
      : this(mdimi, mdimj, evnerel.fusion.Utils.Tools.Arraycopy(msubi), evnerel.fusion.Utils.Tools.Arraycopy(msubj), evnerel.fusion.Utils.Tools.Arraycopy(mcof), x, 1)
    {
      if (x.GetND() != 0)
        throw new DimensionError("Invalid Variable size");
      if (mdimi < 0 || mdimj < 0 ||
        msubi.Length != msubj.Length || msubi.Length != mcof.Length)
        throw new LengthError("Invalid Matrix data");

      bool MinsideM = false;
      // Rejects any triplet outside the mdimi-by-mdimj box.
      for (int j = 0, _end = msubi.Length; j < _end; ++j)
        if (msubi[j] < 0 || msubi[j] >= mdimi ||
          msubj[j] < 0 || msubj[j] >= mdimj)
        { MinsideM = true; }
      if (MinsideM)
        throw new IndexError("Invalid Matrix data");

      bool MSorted = false;
      // Requires strictly increasing row-major order, so a repeated position such as (1,2),(1,2)
      // also throws.
      for (int i = 1, _end = msubi.Length; i < _end; ++i)
        if (msubi[i] < msubi[i - 1] ||
          msubi[i] == msubi[i - 1] && msubj[i] <= msubj[i - 1])
        { MSorted = true; }
      if (MSorted)
        throw new IndexError("Matrix data not correctly sorted");
    }

    /// <summary>
    /// Stores the arrays as given, with no checks.
    /// </summary>
    protected internal ExprMulScalarVar(int mdimi, int mdimj, int[] msubi, int[] msubj, double[] mcof, Variable x, int unchecked_)
      : base(x.GetModel(), new int[] { mdimi, mdimj })
    {
      this.Mdimi = mdimi; this.Mdimj = mdimj;
      this.Msubi = msubi; this.Msubj = msubj; this.Mcof = mcof;
      this.X = x;
    }

    public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
    {
      // With no instantiated variable, the result keeps shape mdimi-by-mdimj but has no elements
      // or terms.
      if (X.NumInst() == 0)
      {
        rs.Alloc_expr(2, 0, 0, false);
        rs.I32[(int)(rs.Shape_base)] = Mdimi;
        rs.I32[(int)(rs.Shape_base + 1)] = Mdimj;
      }
      else
      {
        var nelem = 0; int nnz = 0;

        var vidx = new long[] { 0 };
        // x is scalar, so only instance 0 is read, and its variable index v0 is used by every
        // term.
        X.Inst(0, vidx);
        long v0 = vidx[0];
        int nvar = Msubi.Length;
        nelem = nvar;
        nnz = nvar;
        // The product is taken in long so that large dimensions do not overflow int.
        bool sp = (nvar < (long)Mdimi * Mdimj);

        rs.Alloc_expr(2, nelem, nnz, sp);
        int rptr = rs.Ptr_base;
        rs.I32[(int)(rs.Shape_base)] = Mdimi;
        rs.I32[(int)(rs.Shape_base + 1)] = Mdimj;

        int rsubj = rs.Nidxs_base;
        int rsp = rs.Sp_base;
        int rcof = rs.Cof_base;

        int[] I32 = rs.I32;
        long[] I64 = rs.I64;
        double[] F64 = rs.F64;

        for (int i = 0, _end = nnz; i < _end; ++i) F64[(int)(rcof + i)] = Mcof[i];
        for (int i = 0, _end = nnz; i < _end; ++i) I64[(int)(rsubj + i)] = v0;
        // The sparsity index is the row-major position: entry (1,2) of a 2-by-3 M gives 1*3+2 = 5.
        if (sp) for (int i = 0, _end = nvar; i < _end; ++i)
            I64[(int)(rsp + i)] = (long)Msubi[i] * Mdimj + Msubj[i];
        // Each element holds exactly one term, so the pointers are 0,1,...,nvar.
        for (int i = 0, _end = nvar + 1; i < _end; ++i) I32[(int)(rptr) + i] = i;
      }
    }

    /// <summary>
    /// Format as a string.
    /// </summary>
    public override string ToString()
    {
      return new evnerel.fusion.Utils.StringBuffer().A("ExprMulScalarVar(M(").A(Mdimi).A(",").A(Mdimj).A("), ").A(X.ToString()).A(")").ToString();
    }
  }
}
