using System;
using System.Collections.Generic;
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  // Semidefinite variables and constraints of the model.
  public partial class Model
  {
    // The barvar element list: element k is entry (psd_row[k], psd_col[k]), row >= col, of task
    // PSD variable psd_bar[k]; psd_off[k] is its place in the packed barx/bars arrays, which hold
    // each barvar's lower triangle column by column, barvar after barvar.
    private int psd_num = 0;
    private int[] psd_bar = new int[16], psd_row = new int[16], psd_col = new int[16];
    private long[] psd_off = new long[16];
    // Length of the packed barx array of all barvars appended so far.
    private long psd_barxlen = 0;
    // Per constraint block: the domain and the slack of a PSD constraint (null for other blocks).
    private PSDDomain[] psdcon_dom = new PSDDomain[16];
    private PSDVariable[] psdcon_slack = new PSDVariable[16];

    #region Semidefinite variables
    public virtual Variable Variable(PSDDomain dom) { return Variable("", null, dom); }
    public virtual Variable Variable(int[] shape, PSDDomain dom) { return Variable("", shape, dom); }
    public virtual Variable Variable(string name, PSDDomain dom) { return Variable(name, null, dom); }
    // n gives an n x n matrix.
    public virtual Variable Variable(int n, PSDDomain dom) { return Variable("", new int[] { n, n }, dom); }
    public virtual Variable Variable(string name, int n, PSDDomain dom) { return Variable(name, new int[] { n, n }, dom); }

    /// <summary>
    /// One task PSD variable per cone: the cone axes of the domain form the matrices, the other
    /// axes index them. The variable's block in var_block_map is empty; it only gives the id.
    /// </summary>
    public virtual Variable Variable(string name, int[] shape, PSDDomain dom)
    {
      if (shape == null && dom.Shape == null)
        throw new DimensionError("Positive semidefinite domain has no shape");
      PSDDomain d = dom.Finalize_and_validate(shape);
      long[] nidxs, full;
      int[] bars = Alloc_barvars(d.Shape, d.Conedim1, d.Conedim2, out nidxs, out full);
      int varid = var_block_map.Alloc(0);
      if (name != null && name.Length > 0) Name_barvars(name, d, bars);
      return Add_variable(varid, new PSDVariable(this, name, varid, d.Shape, d.Conedim1, d.Conedim2, bars, nidxs));
    }

    /// <summary>
    /// Appends the barvars of shape's cones (axes cd1, cd2) and their elements to the element
    /// list. nidxs gets the new elements in PSDVariable's order (per leading index, column, middle
    /// index, row from the column down, trailing index); full gets, for every entry of shape, the
    /// native index -(k+1) of its element.
    /// </summary>
    private int[] Alloc_barvars(int[] shape, int cd1, int cd2, out long[] nidxs, out long[] full)
    {
      int a = Math.Min(cd1, cd2), b = Math.Max(cd1, cd2);
      int pre = 1, mid = 1, post = 1, n = shape[a];
      for (int i = 0; i < a; ++i) pre *= shape[i];
      for (int i = a + 1; i < b; ++i) mid *= shape[i];
      for (int i = b + 1; i < shape.Length; ++i) post *= shape[i];
      int ncone = pre * mid * post;
      long tril = (long)n * (n + 1) / 2;
      int first = Task_append_barvar(n, ncone);
      int[] bars = new int[ncone];
      for (int c = 0; c < ncone; ++c) bars[c] = first + c;
      long barx0 = psd_barxlen;
      psd_barxlen += ncone * tril;

      int nelm = (int)(ncone * tril);
      if (psd_num + nelm > psd_bar.Length)
      {
        int cap = Math.Max(psd_num + nelm, 2 * psd_bar.Length);
        Array.Resize(ref psd_bar, cap); Array.Resize(ref psd_row, cap);
        Array.Resize(ref psd_col, cap); Array.Resize(ref psd_off, cap);
      }
      nidxs = new long[nelm];
      full = new long[(long)pre * n * mid * n * post];
      int e = 0;
      for (int p = 0; p < pre; ++p)
        for (int col = 0; col < n; ++col)
          for (int m = 0; m < mid; ++m)
            for (int row = col; row < n; ++row)
              for (int q = 0; q < post; ++q)
              {
                int c = (p * mid + m) * post + q;
                int k = psd_num + e;
                psd_bar[k] = bars[c];
                psd_row[k] = row;
                psd_col[k] = col;
                // Column col of the packed lower triangle starts at col*n - col*(col-1)/2.
                psd_off[k] = barx0 + c * tril + (long)col * n - (long)col * (col - 1) / 2 + (row - col);
                nidxs[e++] = k;
                full[(((long)p * n + row) * mid + m) * n * post + (long)col * post + q] = -(k + 1L);
                full[(((long)p * n + col) * mid + m) * n * post + (long)row * post + q] = -(k + 1L);
              }
      psd_num += nelm;
      return bars;
    }

    // Names the barvars after the axes that are not cone axes: "X[%0]" for a row of cones.
    private void Name_barvars(string name, PSDDomain d, int[] bars)
    {
      if (bars.Length == 1 && d.Shape.Length == 2) { Task_barvar_name(bars[0], name); return; }
      int nd = d.Shape.Length - 2;
      int[] dims = new int[nd];
      string[][] names = d.Indexnames == null ? null : new string[nd][];
      for (int i = 0, j = 0; i < d.Shape.Length; ++i)
        if (i != d.Conedim1 && i != d.Conedim2)
        {
          dims[j] = d.Shape[i];
          if (names != null) names[j] = d.Indexnames[i];
          ++j;
        }
      Task_format_barvar_names(bars, Name_format(name, nd), dims, names);
    }
    #endregion

    #region Semidefinite constraints
    public virtual Constraint Constraint(Expression expr, PSDDomain dom) { return Constraint("", expr, dom); }
    public virtual Constraint Constraint(ExprPSDDomain exprdom) { return Constraint("", exprdom.Expr, exprdom.Dom); }
    public virtual Constraint Constraint(string name, ExprPSDDomain exprdom) { return Constraint(name, exprdom.Expr, exprdom.Dom); }

    /// <summary>
    /// A slack PSD variable X of expr's shape and one equality row e_ij - X_ij = 0 per
    /// lower-triangle entry (i along Conedim1, j along Conedim2, i >= j), in the order
    /// PSDConstraint's Computenidxs reads them. With IsTrilPSD e is expr's lower triangle; with
    /// IsSymPSD e is the symmetric part (expr + expr^T)/2.
    /// </summary>
    public virtual Constraint Constraint(string name, Expression expr, PSDDomain dom)
    {
      Check_model(expr);
      PSDDomain d = dom.Finalize_and_validate(expr.GetShape());
      int[] shape = d.Shape;
      long[] snidxs, sfull;
      int[] bars = Alloc_barvars(shape, d.Conedim1, d.Conedim2, out snidxs, out sfull);
      PSDVariable slack = new PSDVariable(this, "", -1, shape, d.Conedim1, d.Conedim2, bars, snidxs);

      // Computenidxs(shape, d0, d1) lists the entries whose index along d0 is at most the one
      // along d1, row-major: d0 = Conedim2, d1 = Conedim1 gives the lower triangle.
      int d0 = d.Conedim2, d1 = d.Conedim1;
      int[] pos, mir;
      Psd_entries(shape, d0, d1, out pos, out mir);
      int nrow = pos.Length;
      long[] sp = new long[nrow], slackidxs = new long[nrow];
      for (int k = 0; k < nrow; ++k) { sp[k] = pos[k]; slackidxs[k] = sfull[pos[k]]; }

      double[] zero = new double[nrow];
      int conid; int[] rows;
      Add_linear_rows("", Psd_rows(d, expr, slack), new int[] { nrow }, null, zero, zero, out conid, out rows);
      if (name != null && name.Length > 0)
        Task_format_con_names(rows, Name_format(name, shape.Length), shape, sp, d.Indexnames);
      if (conid >= psdcon_dom.Length)
      {
        Array.Resize(ref psdcon_dom, Math.Max(conid + 1, psdcon_dom.Length * 2));
        Array.Resize(ref psdcon_slack, psdcon_dom.Length);
      }
      psdcon_dom[conid] = d;
      psdcon_slack[conid] = slack;
      return Add_constraint(conid, new PSDConstraint(this, name, conid, shape, d0, d1, slackidxs, rows));
    }

    // The positions (row-major in shape) of the entries whose index along d0 is at most the one
    // along d1, in Computenidxs's order, and of their mirror entries.
    private static void Psd_entries(int[] shape, int d0, int d1, out int[] pos, out int[] mir)
    {
      int a = Math.Min(d0, d1), b = Math.Max(d0, d1);
      int n = shape[a], pre = 1, mid = 1, post = 1;
      for (int i = 0; i < a; ++i) pre *= shape[i];
      for (int i = a + 1; i < b; ++i) mid *= shape[i];
      for (int i = b + 1; i < shape.Length; ++i) post *= shape[i];
      int nrow = pre * mid * post * n * (n + 1) / 2;
      pos = new int[nrow]; mir = new int[nrow];
      int k = 0;
      for (int i0 = 0; i0 < pre; ++i0)
        for (int i1 = 0; i1 < n; ++i1)
          for (int i2 = 0; i2 < mid; ++i2)
            for (int j1 = d0 < d1 ? i1 : 0; j1 < (d0 < d1 ? n : i1 + 1); ++j1)
              for (int i4 = 0; i4 < post; ++i4)
              {
                pos[k] = (((i0 * n + i1) * mid + i2) * n + j1) * post + i4;
                mir[k] = (((i0 * n + j1) * mid + i2) * n + i1) * post + i4;
                ++k;
              }
    }

    // What the rows of a PSD constraint with domain d hold for expr: per lower-triangle entry the
    // entry of expr (IsTrilPSD) or the mean of it and its mirror (IsSymPSD), minus the slack's
    // entry when slack is given.
    private static Expression Psd_rows(PSDDomain d, Expression expr, PSDVariable slack)
    {
      int[] pos, mir;
      Psd_entries(d.Shape, d.Conedim2, d.Conedim1, out pos, out mir);
      Expression flat = Expr.Flatten(expr);
      Expression e = d.Key == PSDKey.IsTrilPSD ? flat.Pick(pos) : Expr.Mul(0.5, Expr.Add(flat.Pick(pos), flat.Pick(mir)));
      return slack == null ? e : Expr.Sub(e, Expr.Flatten(slack).Pick(pos));
    }

    /// <summary>
    /// When rows are the native indexes of a whole PSD constraint (each row at its entry and at
    /// the mirror entry), rows becomes the constraint's own rows and expr what a new PSD
    /// constraint over expr writes into them, the slack included when withslack is set. When
    /// rows are some of a PSD constraint's rows and withslack is set, expr becomes each row's
    /// element of expr minus the slack entry of that row.
    /// </summary>
    partial void Psd_update_rows(ref int[] rows, ref Expression expr, bool withslack)
    {
      for (int c = 0; c < psdcon_dom.Length && rows.Length > 0; ++c)
      {
        if (psdcon_dom[c] == null) continue;
        int[] crows = new int[con_blocks.Blocksize(c)];
        con_blocks.Get(c, crows, 0);
        if (Set.Size(psdcon_dom[c].Shape) == rows.Length && crows.Length > 0 && crows[0] == rows[0])
        {
          rows = crows;
          expr = Psd_rows(psdcon_dom[c], expr, withslack ? psdcon_slack[c] : null);
          return;
        }
        if (!withslack || Array.IndexOf(crows, rows[0]) < 0) continue;
        // Row crows[k] holds the slack entry at position pos[k].
        int[] pos, mir, pick = new int[rows.Length];
        Psd_entries(psdcon_dom[c].Shape, psdcon_dom[c].Conedim2, psdcon_dom[c].Conedim1, out pos, out mir);
        for (int i = 0; i < rows.Length; ++i)
        {
          int k = Array.IndexOf(crows, rows[i]);
          if (k < 0) return;
          pick[i] = pos[k];
        }
        expr = Expr.Sub(Expr.Flatten(expr), Expr.Flatten(psdcon_slack[c]).Pick(pick));
        return;
      }
    }

    partial void Remove_constraint_extension(int conid)
    {
      if (conid < psdcon_dom.Length) { psdcon_dom[conid] = null; psdcon_slack[conid] = null; }
    }
    #endregion

    #region Semidefinite terms
    partial void Clone_psd(Model m);
    partial void Psd_update_rows(ref int[] rows, ref Expression expr, bool withslack);
    partial void Remove_psd_variable(int varid);
    partial void Set_barvar_values(SolutionType which, long[] nidxs, double[] values);
    partial void Put_row_psd_terms(int[] rows, List<long> elm, List<long> nidx, List<double> cof);
    partial void Put_objective_psd_terms(List<long> nidx, List<double> cof);
    // PSD terms of AFE rows: elm indexes afes.
    partial void Put_afe_psd_terms(long[] afes, List<long> elm, List<long> nidx, List<double> cof);

    partial void Clone_psd(Model m)
    {
      psd_num = m.psd_num;
      psd_bar = Tools.Arraycopy(m.psd_bar);
      psd_row = Tools.Arraycopy(m.psd_row);
      psd_col = Tools.Arraycopy(m.psd_col);
      psd_off = Tools.Arraycopy(m.psd_off);
      psd_barxlen = m.psd_barxlen;
      psdcon_dom = (PSDDomain[])m.psdcon_dom.Clone();
      psdcon_slack = new PSDVariable[m.psdcon_slack.Length];
      for (int i = 0; i < psdcon_slack.Length; ++i)
        psdcon_slack[i] = m.psdcon_slack[i] == null ? null : (PSDVariable)m.psdcon_slack[i].Clone(this);
    }

    // A removed PSD variable's barvars lose every term in rows, AFEs and the objective.
    partial void Remove_psd_variable(int varid)
    {
      if (!(vars[varid] is PSDVariable)) return;
      long[] nidxs = new long[vars[varid].NumInst()];
      vars[varid].Inst(0, nidxs);
      var bars = new SortedSet<int>();
      foreach (long j in nidxs) if (j < 0) bars.Add(psd_bar[-(j + 1)]);
      Task_get().emptybarvartermlist(new List<int>(bars).ToArray());
    }

    // Value of barvar element -(nidx+1) in the packed barx (or bars) array.
    private double Barvar_value(double[] barx, long nidx)
    {
      long off = psd_off[-(nidx + 1)];
      if (barx == null || off >= barx.Length)
        throw new SolutionError("Solution not available");
      return barx[off];
    }

    // The values given for barvar elements go into the task's solution, which is defined: each
    // barvar concerned is read from it, changed and put back whole.
    partial void Set_barvar_values(SolutionType which, long[] nidxs, double[] values)
    {
      soltype st = which == SolutionType.Integer ? soltype.itg : (which == SolutionType.Basic ? soltype.bas : soltype.itr);
      var barx = new SortedDictionary<int, double[]>();
      for (int i = 0; i < nidxs.Length; ++i)
      {
        if (nidxs[i] >= 0) continue;
        long k = -(nidxs[i] + 1);
        int j = psd_bar[k], n = Task_barvardim(j), col = psd_col[k];
        double[] x;
        if (!barx.TryGetValue(j, out x))
        {
          x = new double[n * (n + 1) / 2];
          Task_get().getbarxslice(st, j, j + 1, x.Length, x);
          barx.Add(j, x);
        }
        x[col * n - col * (col - 1) / 2 + (psd_row[k] - col)] = values[i];
      }
      foreach (var kv in barx) Task_get().putbarxj(st, kv.Key, kv.Value);
    }

    /// <summary>
    /// Turns the PSD terms (element elm[i] of a row list, barvar element nidx[i], coefficient
    /// cof[i]) into one symmetric matrix per (row, barvar): an off-diagonal coefficient is halved,
    /// since the inner product counts that entry twice. Returns the matrices; grow and gbar get
    /// each one's row element and barvar.
    /// </summary>
    private long[] Psd_matrices(List<long> elm, List<long> nidx, List<double> cof, out long[] grow, out int[] gbar)
    {
      var groups = new SortedDictionary<(long, int), List<int>>();
      for (int i = 0; i < elm.Count; ++i)
      {
        var key = (elm[i], psd_bar[-(nidx[i] + 1)]);
        List<int> g;
        if (!groups.TryGetValue(key, out g)) { g = new List<int>(); groups.Add(key, g); }
        g.Add(i);
      }
      int ng = groups.Count, t = 0, s = 0;
      grow = new long[ng]; gbar = new int[ng];
      int[] dims = new int[ng];
      long[] nz = new long[ng];
      int[] subk = new int[elm.Count], subl = new int[elm.Count];
      double[] val = new double[elm.Count];
      foreach (var kv in groups)
      {
        grow[t] = kv.Key.Item1; gbar[t] = kv.Key.Item2;
        dims[t] = Task_barvardim(gbar[t]);
        nz[t] = kv.Value.Count;
        foreach (int i in kv.Value)
        {
          long k = -(nidx[i] + 1);
          subk[s] = psd_row[k]; subl[s] = psd_col[k];
          val[s] = psd_row[k] == psd_col[k] ? cof[i] : 0.5 * cof[i];
          ++s;
        }
        ++t;
      }
      return Task_appendsymmatlist(dims, nz, subk, subl, val);
    }

    partial void Put_row_psd_terms(int[] rows, List<long> elm, List<long> nidx, List<double> cof)
    {
      if (elm.Count == 0) return;
      long[] grow; int[] gbar;
      long[] mat = Psd_matrices(elm, nidx, cof, out grow, out gbar);
      int[] subi = new int[grow.Length];
      for (int i = 0; i < grow.Length; ++i) subi[i] = rows[grow[i]];
      Task_putbaraijlist(subi, gbar, mat);
    }

    // barC is replaced as a whole, so an objective without PSD terms clears it.
    partial void Put_objective_psd_terms(List<long> nidx, List<double> cof)
    {
      int n = nidx.Count;
      int[] subj = new int[n], subk = new int[n], subl = new int[n];
      double[] val = new double[n];
      for (int i = 0; i < n; ++i)
      {
        long k = -(nidx[i] + 1);
        subj[i] = psd_bar[k]; subk[i] = psd_row[k]; subl[i] = psd_col[k];
        val[i] = psd_row[k] == psd_col[k] ? cof[i] : 0.5 * cof[i];
      }
      Task_putbarc(subj, subk, subl, val);
    }

    partial void Put_afe_psd_terms(long[] afes, List<long> elm, List<long> nidx, List<double> cof)
    {
      if (elm.Count == 0) return;
      long[] grow; int[] gbar;
      long[] mat = Psd_matrices(elm, nidx, cof, out grow, out gbar);
      int[] idxs = new int[grow.Length], ptr = new int[grow.Length + 1];
      for (int i = 0; i < grow.Length; ++i) { idxs[i] = (int)afes[grow[i]]; ptr[i + 1] = i + 1; }
      Task_putafebarfrowlist(idxs, ptr, gbar, mat);
    }
    #endregion
  }
}
