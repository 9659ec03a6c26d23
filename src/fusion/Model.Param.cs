using System;
using System.Collections.Generic;
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  // Parameters of the model and disjunctive constraints.
  public partial class Model
  {
    partial void Clone_param(Model m);
    partial void Store_row_code(RowBlockManager blocks, int[] rows);
    partial void Store_objective_code();
    partial void Flush_parameters();
    partial void Check_updatable(int[] nativeidxs);
    partial void Remove_constraint_extension(int conid);
    partial void Remove_parameter_columns(int[] cols);

    // Parameter values by parameter index; par_dirty is set when a value changes after the
    // parameterized rows were last put into the task.
    private double[] par_value = new double[16];
    private int par_num = 0;
    private bool par_dirty = false;
    // Parameter code of the objective, kept as row 0 of its own manager (null until needed).
    private RowBlockManager obj_code = null;

    partial void Clone_param(Model m)
    {
      par_value = Tools.Arraycopy(m.par_value);
      par_num = m.par_num;
      par_dirty = m.par_dirty;
      obj_code = m.obj_code == null ? null : new RowBlockManager(m.obj_code);
    }

    #region Parameters
    public virtual Parameter Parameter() { return Parameter("", new int[0], (long[])null); }
    public virtual Parameter Parameter(int d1) { return Parameter("", new int[] { d1 }, (long[])null); }
    public virtual Parameter Parameter(int d1, int d2) { return Parameter("", new int[] { d1, d2 }, (long[])null); }
    public virtual Parameter Parameter(int[] shape) { return Parameter("", shape, (long[])null); }
    public virtual Parameter Parameter(int[] shape, int[,] sparsity) { return Parameter("", shape, sparsity); }
    public virtual Parameter Parameter(int[] shape, long[] sparsity) { return Parameter("", shape, sparsity); }
    public virtual Parameter Parameter(string name) { return Parameter(name, new int[0], (long[])null); }
    public virtual Parameter Parameter(string name, int d1) { return Parameter(name, new int[] { d1 }, (long[])null); }
    public virtual Parameter Parameter(string name, int d1, int d2) { return Parameter(name, new int[] { d1, d2 }, (long[])null); }
    public virtual Parameter Parameter(string name, int[] shape) { return Parameter(name, shape, (long[])null); }

    /// <summary>
    /// A sparse parameter whose stored entries are given as index tuples, one row per entry.
    /// </summary>
    public virtual Parameter Parameter(string name, int[] shape, int[,] sparsity)
    {
      if (sparsity.GetLength(1) != shape.Length)
        throw new DimensionError("Sparsity pattern does not match the shape");
      long[] strides = Set.Strides(shape);
      long[] sp = new long[sparsity.GetLength(0)];
      for (int i = 0; i < sp.Length; ++i)
        for (int k = 0; k < shape.Length; ++k)
        {
          if (sparsity[i, k] < 0 || sparsity[i, k] >= shape[k])
            throw new IndexError("Sparsity pattern index out of bounds");
          sp[i] += sparsity[i, k] * strides[k];
        }
      return Parameter(name, shape, sp);
    }

    /// <summary>
    /// A parameter of the given shape; with sparsity (row-major linear positions) it keeps only
    /// the listed entries. Every entry gets a new parameter index with the value 0. The task holds
    /// no parameters, so the name is not passed on.
    /// </summary>
    public virtual Parameter Parameter(string name, int[] shape, long[] sparsity)
    {
      foreach (int d in shape)
        if (d < 0) throw new DimensionError("Negative dimension");
      long size = Set.Size(shape);
      long[] sp = null;
      long n = size;
      if (sparsity != null)
      {
        sp = Tools.Arraycopy(sparsity);
        Array.Sort(sp);
        for (int i = 0; i < sp.Length; ++i)
        {
          if (sp[i] < 0 || sp[i] >= size)
            throw new IndexError("Sparsity pattern index out of bounds");
          if (i > 0 && sp[i] == sp[i - 1])
            throw new SparseFormatError("Sparsity pattern contains duplicates");
        }
        n = sp.Length;
      }
      if (par_num + n > par_value.Length)
        Array.Resize(ref par_value, (int)Math.Max(par_num + n, 2L * par_value.Length));
      int[] nidxs = new int[n];
      for (int i = 0; i < n; ++i) nidxs[i] = par_num + i;
      par_num += (int)n;
      return new ParameterImpl(this, shape, sp, nidxs);
    }

    protected internal virtual void SetParameterValue(int[] nidxs, double[] values)
    {
      if (values.Length < nidxs.Length)
        throw new LengthError("Too few parameter values");
      for (int i = 0; i < nidxs.Length; ++i) par_value[nidxs[i]] = values[i];
      par_dirty = true;
    }

    protected internal virtual double[] GetParameterValue(int[] nidxs)
    {
      double[] res = new double[nidxs.Length];
      for (int i = 0; i < nidxs.Length; ++i) res[i] = par_value[nidxs[i]];
      return res;
    }

    /// <summary>
    /// Keeps the parameter code of the evaluated expression in rs for the given rows of blocks
    /// (or clears their code when it has none), and writes the current value of each code
    /// nonzero into its coefficient, so that the rows are put into the task correctly at once.
    /// </summary>
    partial void Store_row_code(RowBlockManager blocks, int[] rows)
    {
      if (rs.Ncodeatom == 0) { blocks.Clear_row_code(rows); return; }
      try { blocks.Replace_row_code(rs, rows, rs.Ptr_base, rs.Nidxs_base, rs.Codeptr_base, rs.Code_base, rs.Cconst_base); }
      catch (ParameterError) { blocks.Clear_row_code(rows); throw; }
      int[] ri = rs.I32;
      double[] rf = rs.F64;
      double[] stack = new double[rs.Ncodeatom];
      for (int p = 0; p < rs.Nnz; ++p)
      {
        int b = ri[rs.Codeptr_base + p], e = ri[rs.Codeptr_base + p + 1];
        // A single NOP (10) or CONST (2) atom is no code: the coefficient holds the value.
        if (e - b == 1 && (ri[rs.Code_base + b] == 10 || ri[rs.Code_base + b] == 2)) continue;
        int n = 0;
        for (int k = b; k < e; ++k)
        {
          double c = rf[rs.Cconst_base + k];
          switch (ri[rs.Code_base + k])
          {
            case 1: stack[n++] = par_value[(int)c]; break;
            case 2: stack[n++] = c; break;
            case 3: stack[n - 2] += stack[n - 1]; --n; break;
            case 4: stack[n - 1] = -stack[n - 1]; break;
            case 5: stack[n - 2] *= stack[n - 1]; --n; break;
            case 6: stack[n - 1] = 1.0 / stack[n - 1]; break;
            case 8:
              {
                double s = 0.0;
                for (int q = 0; q < (int)c; ++q) s += stack[--n];
                stack[n++] = s;
              }
              break;
          }
        }
        rf[rs.Cof_base + p] = n > 0 ? stack[0] : 0.0;
      }
    }

    partial void Store_objective_code()
    {
      if (obj_code == null)
      {
        if (rs.Ncodeatom == 0) return;
        obj_code = new RowBlockManager();
        obj_code.Allocate(new int[1]);
      }
      Store_row_code(obj_code, new int[] { 0 });
    }

    /// <summary>
    /// After a parameter value changed: evaluates the parameterized linear rows, AFE rows and
    /// objective again and puts the new coefficients into the task; a parameterized constant
    /// moves the row bounds, the AFE's g or the objective's constant.
    /// </summary>
    partial void Flush_parameters()
    {
      if (!par_dirty) return;
      int[] subi, subj; double[] val;
      var ri = new List<int>(); var rj = new List<int>(); var rv = new List<double>();
      var ci = new List<int>(); var cv = new List<double>();

      Evaluate_code(con_blocks, out subi, out subj, out val);
      Split_code_values(subi, subj, val, ri, rj, rv, ci, cv);
      if (ri.Count > 0) Task_putaijlist(ri.ToArray(), rj.ToArray(), rv.ToArray(), ri.Count);
      if (ci.Count > 0) Put_row_bounds(ci.ToArray(), cv.ToArray());

      Evaluate_code(acon_afes, out subi, out subj, out val);
      Split_code_values(subi, subj, val, ri, rj, rv, ci, cv);
      if (ri.Count > 0) Task_putafefijlist(ri.ToArray(), rj.ToArray(), rv.ToArray());
      if (ci.Count > 0)
      {
        long[] afes = new long[ci.Count];
        for (int i = 0; i < afes.Length; ++i) afes[i] = ci[i];
        Task_putafefglist(afes, cv.ToArray());
      }

      Evaluate_code(obj_code, out subi, out subj, out val);
      Split_code_values(subi, subj, val, ri, rj, rv, ci, cv);
      if (ri.Count > 0) Task_putclist(rj.ToArray(), rv.ToArray());
      if (ci.Count > 0) Task_get().putcfix(cv[0]);
      par_dirty = false;
    }

    // The (row, native index, value) entries of all parameterized rows of blocks.
    private void Evaluate_code(RowBlockManager blocks, out int[] subi, out int[] subj, out double[] val)
    {
      int n = blocks == null || !blocks.Is_parameterized() ? 0 : blocks.Num_parameterized();
      subi = new int[n]; subj = new int[n]; val = new double[n];
      if (n > 0) blocks.Evaluate(xs, par_value, subi, subj, val);
    }

    // Splits evaluated entries into column terms (task column = native index - 1) and constants.
    private static void Split_code_values(int[] subi, int[] subj, double[] val,
                                          List<int> ri, List<int> rj, List<double> rv, List<int> ci, List<double> cv)
    {
      ri.Clear(); rj.Clear(); rv.Clear(); ci.Clear(); cv.Clear();
      for (int k = 0; k < subi.Length; ++k)
      {
        if (subj[k] > 0) { ri.Add(subi[k]); rj.Add(subj[k] - 1); rv.Add(val[k]); }
        else if (subj[k] == 0) { ci.Add(subi[k]); cv.Add(val[k]); }
      }
    }

    // A removed variable's columns leave the parameter code of the linear rows, AFE rows and
    // objective, so that a column handed out again gets no coefficient from them.
    partial void Remove_parameter_columns(int[] cols)
    {
      var removed = new HashSet<long>();
      foreach (int j in cols) removed.Add(j + 1L);
      foreach (RowBlockManager b in new RowBlockManager[] { con_blocks, acon_afes, obj_code })
        if (b != null) b.Remove_columns(removed);
    }

    // Parameterized rows (linear rows, or AFE rows -(afe+1)) cannot be updated.
    partial void Check_updatable(int[] nativeidxs)
    {
      foreach (int i in nativeidxs)
        if (i >= 0 ? con_blocks.Row_is_parameterized(i) : acon_afes.Row_is_parameterized(-(i + 1)))
          throw new UpdateError();
    }
    #endregion

    #region Disjunctive constraints
    public virtual Disjunction Disjunction(DisjunctionTerms terms) { return Disjunction("", terms.Terms); }
    public virtual Disjunction Disjunction(string name, DisjunctionTerms terms) { return Disjunction(name, terms.Terms); }
    public virtual Disjunction Disjunction(ExprDomain[] terms) { return Disjunction("", terms); }
    public virtual Disjunction Disjunction(string name, ExprDomain[] terms)
    {
      Term[] t = new Term[terms.Length];
      for (int i = 0; i < t.Length; ++i) t[i] = terms[i].ToDJCTerm();
      return Disjunction(name, t);
    }
    public virtual Disjunction Disjunction(Term[] terms) { return Disjunction("", terms); }

    /// <summary>
    /// Appends one disjunctive constraint: each term is a list of expressions in domains; each
    /// expression gets AFE rows, and its domain becomes task domains (a range gives a lower and
    /// an upper one over the same rows) with the bounds as b.
    /// </summary>
    public virtual Disjunction Disjunction(string name, Term[] terms)
    {
      foreach (Term t in terms)
        foreach (Expression e in t.Exprs) Check_model(e);
      long[] termsizes = new long[terms.Length];
      var doms = new List<long>();
      var afeidxs = new List<long>();
      var b = new List<double>();
      for (int t = 0; t < terms.Length; ++t)
      {
        termsizes[t] = terms[t].Numaccterms();
        for (int i = 0; i < terms[t].Num(); ++i)
        {
          DJCDomain d = terms[t].Domains[i];
          int n = d.Size();
          long[] afes = Put_djc_afes(terms[t].Exprs[i], n);
          switch (d.Dom)
          {
            case DJCDomainType.EqualTo: doms.Add(Task_append_domain_rzero(n)); break;
            case DJCDomainType.LessThan: doms.Add(Task_append_domain_rneg(n)); break;
            case DJCDomainType.GreaterThan: doms.Add(Task_append_domain_rpos(n)); break;
            case DJCDomainType.IsFree: doms.Add(Task_append_domain_r(n)); break;
            case DJCDomainType.InRange:
              doms.Add(Task_append_domain_rpos(n));
              afeidxs.AddRange(afes);
              for (int k = 0; k < n; ++k) b.Add(d.B[k]);
              doms.Add(Task_append_domain_rneg(n));
              afeidxs.AddRange(afes);
              for (int k = 0; k < n; ++k) b.Add(d.Par[k]);
              continue;
            default:
              throw new DomainError("Unsupported domain in disjunctive constraint");
          }
          afeidxs.AddRange(afes);
          for (int k = 0; k < n; ++k) b.Add(d.B == null ? 0.0 : d.B[k]);
        }
      }
      long id = Task_append_djc(1);
      Task_putdjcslice(id, id + 1, new long[] { terms.Length }, termsizes, doms.ToArray(), afeidxs.ToArray(), b.ToArray());
      if (name != null && name.Length > 0) Task_djc_name(id, name);
      return new Disjunction(id);
    }

    // Allocates n AFE rows (from the AFE row manager shared with the conic part) and puts expr
    // into them: F, g, PSD terms and parameter code.
    private long[] Put_djc_afes(Expression expr, int n)
    {
      int[] afes = new int[n];
      Alloc_afes(afes);
      foreach (int a in afes) afe_scale[a] = 1.0;
      Put_afe_rows(afes, expr);
      return Longs(afes);
    }
    #endregion
  }
}
