using System;
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  // Conic variables and constraints of the model: AFE rows and affine conic constraints.
  public partial class Model
  {
    // AFE rows of conic constraints and variables: block id = conic block, row = AFE index.
    private RowBlockManager acon_afes = new RowBlockManager();
    // Per conic block: its ACC indexes, cone by cone (null when the block is free), and the
    // constraint object (null for the block of a conic variable).
    private long[][] acon_accs = new long[16][];
    private ModelConstraint[] acons = new ModelConstraint[16];
    // Per variable block: 1 + the conic block holding its AFEs and ACCs, 0 for none.
    private int[] acon_var = new int[16];
    // Per AFE: its ACC, its position in that ACC and the factor its expression is multiplied by
    // (sqrt(2) for the off-diagonal entries of an svec PSD cone, else 1).
    private int[] afe_acc = new int[16], afe_accpos = new int[16];
    private double[] afe_scale = new double[16];
    // Index of the empty domain given to the ACCs of removed blocks; -1 until first needed.
    private long acon_empty_dom = -1;

    partial void Clone_conic(Model m);
    partial void Clone_conic(Model m)
    {
      acon_afes = new RowBlockManager(m.acon_afes);
      acon_accs = new long[m.acon_accs.Length][];
      for (int i = 0; i < acon_accs.Length; ++i) acon_accs[i] = m.acon_accs[i] == null ? null : Tools.Arraycopy(m.acon_accs[i]);
      acons = new ModelConstraint[m.acons.Length];
      for (int i = 0; i < acons.Length; ++i) acons[i] = m.acons[i] == null ? null : m.acons[i].Clone(this);
      acon_var = Tools.Arraycopy(m.acon_var);
      afe_acc = Tools.Arraycopy(m.afe_acc);
      afe_accpos = Tools.Arraycopy(m.afe_accpos);
      afe_scale = Tools.Arraycopy(m.afe_scale);
      acon_empty_dom = m.acon_empty_dom;
    }

    #region Conic variables
    public virtual Variable Variable(ConeDomain dom) { return Variable("", null, dom); }
    public virtual Variable Variable(int size, ConeDomain dom) { return Variable("", new int[] { size }, dom); }
    public virtual Variable Variable(int[] shape, ConeDomain dom) { return Variable("", shape, dom); }
    public virtual Variable Variable(string name, ConeDomain dom) { return Variable(name, null, dom); }
    public virtual Variable Variable(string name, int size, ConeDomain dom) { return Variable(name, new int[] { size }, dom); }

    /// <summary>
    /// A conic variable is a block of free columns, one identity AFE row per element and the ACCs
    /// of the domain over those rows.
    /// </summary>
    public virtual Variable Variable(string name, int[] shape, ConeDomain dom)
    {
      ConeDomain d = dom.Finalize_and_validate(shape);
      Check_cone(d);
      long[] doms = Cone_domains(d);
      int n = (int)d.Domsize;
      int[] cols;
      int varid = Alloc_columns(n, out cols);
      Task_var_putboundlist_fr(cols);
      if (d.Int_flag) Task_var_putintlist(cols);
      if (name != null && name.Length > 0)
        Task_format_var_names(cols, Name_format(name, d.Shape.Length), d.Shape, null, d.Indexnames);
      int[] afes = new int[n];
      int cid = Alloc_afes(afes);
      int[] order = Cone_order(d, afes);
      Set_scales(d, order);
      long[] lafes = Longs(afes);
      int[] ptr = new int[n + 1];
      double[] cof = new double[n];
      for (int i = 0; i < n; ++i) { ptr[i + 1] = i + 1; cof[i] = afe_scale[afes[i]]; }
      Task_clearafelist(lafes);
      Task_putafeflist(lafes, ptr, cols, cof, new double[n]);
      Append_accs(cid, d, order, doms, null);
      if (varid >= acon_var.Length) Array.Resize(ref acon_var, Math.Max(varid + 1, acon_var.Length * 2));
      acon_var[varid] = cid + 1;
      int[] nidxs = new int[n];
      for (int i = 0; i < n; ++i) nidxs[i] = cols[i] + 1;
      return Add_variable(varid, new ConicVariable(this, name == null ? "" : name, varid, d.Shape, nidxs));
    }

    partial void Remove_variable_extension(int varid);
    partial void Remove_variable_extension(int varid)
    {
      if (varid < acon_var.Length && acon_var[varid] > 0)
      {
        Free_conic_block(acon_var[varid] - 1);
        acon_var[varid] = 0;
      }
    }
    #endregion

    #region Conic constraints
    public virtual Constraint Constraint(Expression expr, ConeDomain dom) { return Constraint("", expr, dom); }
    public virtual Constraint Constraint(ExprConicDomain exprdom) { return Constraint("", exprdom.Expr, exprdom.Dom); }
    public virtual Constraint Constraint(string name, ExprConicDomain exprdom) { return Constraint(name, exprdom.Expr, exprdom.Dom); }

    /// <summary>
    /// One AFE row per element of expr, and one ACC per cone along the domain's cone axis.
    /// </summary>
    public virtual Constraint Constraint(string name, Expression expr, ConeDomain dom)
    {
      Check_model(expr);
      ConeDomain d = dom.Finalize_and_validate(expr.GetShape());
      Check_cone(d);
      long[] doms = Cone_domains(d);
      int[] afes = new int[(int)d.Domsize];
      int cid = Alloc_afes(afes);
      int[] order = Cone_order(d, afes);
      Set_scales(d, order);
      Put_afe_rows(afes, expr);
      Append_accs(cid, d, order, doms, name);
      ConicConstraint c = new ConicConstraint(this, name == null ? "" : name, d, d.Shape, cid, afes, d.Indexnames);
      acons[cid] = c;
      return c;
    }

    // Value of AFE element afe of a conic constraint in sol.
    private double Acon_value(SolutionStruct sol, bool primal, int afe)
    {
      int acc = afe_acc[afe];
      if (sol.Accptr == null || acc >= sol.Accptr.Length - 1)
        throw new SolutionError("Solution not available");
      int pos = sol.Accptr[acc] + afe_accpos[afe];
      return primal ? sol.Accx[pos] / afe_scale[afe] : sol.Accy[pos] * afe_scale[afe];
    }

    private void Remove_conic_block(int id)
    {
      if (id < 0 || id >= acons.Length || acons[id] == null)
        throw new DeletionError("Constraint has already been removed");
      Free_conic_block(id);
      acons[id] = null;
    }

    private void Update_conic(int[] nativeidxs, Expression expr, int[] offs)
    {
      int[] afes = new int[nativeidxs.Length];
      for (int i = 0; i < afes.Length; ++i) afes[i] = -(nativeidxs[i] + 1);
      if (offs == null) { Put_afe_rows(afes, expr); return; }
      int[] si, sj; double[] sv;
      double[] cons = Partial_update(afes, Scaled(afes, expr), offs, out si, out sj, out sv);
      Task_putafefijlist(si, sj, sv);
      if (offs.Length > 0 && offs[0] == 0) Task_putafefglist(Longs(afes), cons);
    }
    #endregion

    // Writes expr into the AFE rows afes: linear terms, constant (as g), semidefinite terms and
    // parameter code.
    private void Put_afe_rows(int[] afes, Expression expr)
    {
      Eval_expr(Scaled(afes, expr));
      if (rs.Nelem != afes.Length)
        throw new DimensionError("Expression shape does not match constraint");
      Store_row_code(acon_afes, afes);
      long[] ptr; int[] subj; double[] cof; double[] cons;
      var pe = new System.Collections.Generic.List<long>();
      var pn = new System.Collections.Generic.List<long>();
      var pc = new System.Collections.Generic.List<double>();
      Split_terms(out ptr, out subj, out cof, out cons, pe, pn, pc);
      long[] lafes = Longs(afes);
      int[] iptr = new int[ptr.Length];
      for (int i = 0; i < ptr.Length; ++i) iptr[i] = (int)ptr[i];
      Task_clearafelist(lafes);
      Task_putafeflist(lafes, iptr, subj, cof, cons);
      Put_afe_psd_terms(lafes, pe, pn, pc);
    }

    // expr flattened and multiplied by the AFEs' factors, or expr itself when every factor is 1.
    private Expression Scaled(int[] afes, Expression expr)
    {
      double[] s = new double[afes.Length];
      bool any = false;
      for (int i = 0; i < afes.Length; ++i) { s[i] = afe_scale[afes[i]]; any = any || s[i] != 1.0; }
      return any ? Expr.MulElm(s, Expr.Flatten(expr)) : expr;
    }

    // Allocates a conic block of afes.Length AFE rows (written into afes), growing the task's
    // AFEs and the per-AFE and per-block arrays as needed.
    private int Alloc_afes(int[] afes)
    {
      int cid = acon_afes.Allocate(afes);
      int need = (afes.Length > 0 ? acon_afes.Blocks.Maxidx(cid) + 1 : 0) - Task_numafe();
      if (need > 0) Task_append_afes(need);
      int cap = acon_afes.Capacity();
      if (cap > afe_acc.Length)
      {
        Array.Resize(ref afe_acc, cap);
        Array.Resize(ref afe_accpos, cap);
        Array.Resize(ref afe_scale, cap);
      }
      if (cid >= acon_accs.Length)
      {
        Array.Resize(ref acon_accs, Math.Max(cid + 1, acon_accs.Length * 2));
        Array.Resize(ref acons, acon_accs.Length);
      }
      return cid;
    }

    // Frees a conic block: its AFE rows are emptied and released, its ACCs get the empty domain.
    private void Free_conic_block(int cid)
    {
      int[] afes = new int[acon_afes.Blocksize(cid)];
      acon_afes.Get(cid, afes, 0);
      Task_clearafelist(Longs(afes));
      acon_afes.Release(cid, afes);
      long[] accs = acon_accs[cid];
      if (accs.Length > 0)
      {
        if (acon_empty_dom < 0) acon_empty_dom = Task_append_domain_empty();
        long[] doms = new long[accs.Length];
        for (int i = 0; i < doms.Length; ++i) doms[i] = acon_empty_dom;
        Task_putacclist(accs, doms, new long[0], null);
      }
      acon_accs[cid] = null;
    }

    // The elements of the domain grouped cone by cone: the cones run over the other axes in
    // row-major order, and inside a cone the index along the cone axis runs.
    private static int[] Cone_order(ConeDomain d, int[] elms)
    {
      int a = d.Axisidx, n = d.Shape[a];
      int outer = 1, inner = 1;
      for (int i = 0; i < a; ++i) outer *= d.Shape[i];
      for (int i = a + 1; i < d.Shape.Length; ++i) inner *= d.Shape[i];
      int[] res = new int[elms.Length];
      for (int o = 0, p = 0; o < outer; ++o)
        for (int q = 0; q < inner; ++q)
          for (int k = 0; k < n; ++k, ++p)
            res[p] = elms[(o * n + k) * inner + q];
      return res;
    }

    // Sets the factor of each AFE in order (grouped cone by cone): off-diagonal entries of an svec
    // PSD cone (lower triangle by columns) get sqrt(2), as ExprScaleVecPSD scales them.
    private void Set_scales(ConeDomain d, int[] order)
    {
      int n = d.Shape[d.Axisidx];
      bool[] diag = new bool[n];
      if (d.Key == QConeKey.InSVecPSDCone)
        for (int j = 0, p = 0, m = Svec_dim(n); p < n; p += m - j, ++j) diag[p] = true;
      for (int i = 0; i < order.Length; ++i)
        afe_scale[order[i]] = d.Key != QConeKey.InSVecPSDCone || diag[i % n] ? 1.0 : Tools.Sqrt(2.0);
    }

    // The order of the symmetric matrix whose lower triangle has m entries, or -1.
    private static int Svec_dim(int m)
    {
      int k = 0;
      while (k * (k + 1) / 2 < m) ++k;
      return k * (k + 1) / 2 == m ? k : -1;
    }

    private static void Check_cone(ConeDomain d)
    {
      if (d.Shape.Length == 0) throw new DimensionError("A conic domain needs at least one dimension");
      int n = d.Shape[d.Axisidx];
      long ncones = n == 0 ? 0 : d.Domsize / n;
      switch (d.Key)
      {
        case QConeKey.InPExpCone:
        case QConeKey.InDExpCone:
          if (n != 3) throw new DimensionError("Exponential cone must have size 3");
          break;
        case QConeKey.InPPowCone:
        case QConeKey.InDPowCone:
          if (d.Alpha == null || d.Alpha.Length == 0 || d.Alpha.Length > n)
            throw new DimensionError("Power cone parameters do not match the cone size");
          break;
        case QConeKey.InPPowConeSeq:
        case QConeKey.InDPowConeSeq:
          if (d.Alpha == null || ncones == 0 || d.Alpha.Length % ncones != 0 || d.Alpha.Length / ncones == 0 || d.Alpha.Length / ncones > n)
            throw new DimensionError("Power cone parameters do not match the number of cones");
          break;
        case QConeKey.InSVecPSDCone:
          if (Svec_dim(n) < 1) throw new DimensionError("Svec PSD cone size must be n(n+1)/2");
          break;
        case QConeKey.InPSDCone:
          throw new DomainError("A PSD cone cannot be given as a conic domain");
      }
    }

    // The task domain of each cone of d, appended before anything else, so that a domain the task
    // rejects leaves nothing allocated.
    private long[] Cone_domains(ConeDomain d)
    {
      int n = d.Shape[d.Axisidx];
      int ncones = n == 0 ? 0 : (int)(d.Domsize / n);
      if (ncones == 0) return new long[0];
      if (d.Key == QConeKey.InPPowConeSeq || d.Key == QConeKey.InDPowConeSeq)
      {
        int nleft = d.Alpha.Length / ncones;
        return d.Key == QConeKey.InPPowConeSeq ? Task_append_domain_ppow_seq(n, nleft, d.Alpha) : Task_append_domain_dpow_seq(n, nleft, d.Alpha);
      }
      return new long[] { Append_domain(d.Key, n, d.Alpha) };
    }

    /// <summary>
    /// Appends one ACC per cone of d over order (the AFEs grouped cone by cone) in the domains
    /// doms (from Cone_domains), records where each AFE sits, and names the ACCs after the axes
    /// other than the cone axis.
    /// </summary>
    private void Append_accs(int cid, ConeDomain d, int[] order, long[] doms, string name)
    {
      int n = d.Shape[d.Axisidx];
      int ncones = n == 0 ? 0 : order.Length / n;
      long first = Task_numacc();
      long[] lorder = Longs(order);
      if (ncones > 0)
      {
        if (d.Key == QConeKey.InPPowConeSeq || d.Key == QConeKey.InDPowConeSeq)
        {
          for (int c = 0; c < ncones; ++c)
          {
            long[] sub = new long[n];
            Array.Copy(lorder, c * n, sub, 0, n);
            Task_append_accs(doms[c], 1, sub, null);
          }
        }
        else
          Task_append_accs(doms[0], ncones, lorder, null);
      }
      long[] accs = new long[ncones];
      for (int c = 0; c < ncones; ++c)
      {
        accs[c] = first + c;
        for (int k = 0; k < n; ++k) { afe_acc[order[c * n + k]] = (int)accs[c]; afe_accpos[order[c * n + k]] = k; }
      }
      acon_accs[cid] = accs;
      if (name == null || name.Length == 0 || ncones == 0) return;
      int nd = d.Shape.Length;
      if (nd <= 1) { Task_acc_name(accs[0], name); return; }
      int[] dims = new int[nd - 1];
      string[][] names = d.Indexnames == null ? null : new string[nd - 1][];
      for (int i = 0, j = 0; i < nd; ++i)
        if (i != d.Axisidx)
        {
          dims[j] = d.Shape[i];
          if (names != null) names[j] = d.Indexnames[i];
          ++j;
        }
      Task_format_acc_names(accs, Name_format(name, nd - 1), dims, names);
    }

    private long Append_domain(QConeKey key, int n, double[] alpha)
    {
      switch (key)
      {
        case QConeKey.InQCone: return Task_append_domain_quad(n);
        case QConeKey.InRotatedQCone: return Task_append_domain_rquad(n);
        case QConeKey.InPExpCone: return Task_append_domain_pexp();
        case QConeKey.InDExpCone: return Task_append_domain_dexp();
        case QConeKey.InPPowCone: return Task_append_domain_ppow(n, alpha);
        case QConeKey.InDPowCone: return Task_append_domain_dpow(n, alpha);
        case QConeKey.InPGeoMeanCone: return Task_append_domain_pgeomean(n);
        case QConeKey.InDGeoMeanCone: return Task_append_domain_dgeomean(n);
        case QConeKey.Positive: return Task_append_domain_rpos(n);
        case QConeKey.Negative: return Task_append_domain_rneg(n);
        case QConeKey.Unbounded: return Task_append_domain_r(n);
        case QConeKey.Zero: return Task_append_domain_rzero(n);
        case QConeKey.InSVecPSDCone: return Task_append_domain_svec_psd(n);
        default: throw new DomainError("Unsupported conic domain");
      }
    }

    private static long[] Longs(int[] a)
    {
      long[] r = new long[a.Length];
      for (int i = 0; i < a.Length; ++i) r[i] = a[i];
      return r;
    }
  }
}
