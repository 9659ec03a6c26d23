/*
 * Builds an optimization problem inside a task and reads its solutions back. Variables get blocks
 * of task columns from var_block_map, and linear constraints get blocks of task rows from
 * con_blocks; each block id indexes vars or cons, and removal frees the block for reuse.
 * Expressions are evaluated onto the shared stacks rs, ws and xs and split into linear terms,
 * constants and semidefinite terms; a row's stored domain bounds in con_bl and con_bu are shifted
 * by the expression's constant. Solution queries choose one of three stored solutions by
 * solutionptr and reject it unless its status passes acceptable_sol. Solving and writing call
 * Flush first.
 */
using System;
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public enum ProblemStatus 
  {
Unknown = 0,
PrimalAndDualFeasible = 1,
PrimalFeasible = 2,
DualFeasible = 3,
PrimalInfeasible = 4,
DualInfeasible = 5,
PrimalAndDualInfeasible = 6,
IllPosed = 7,
PrimalInfeasibleOrUnbounded = 8

  }
  
  public enum SolutionStatus 
  {
Undefined = 0,
Unknown = 1,
Optimal = 2,
Feasible = 3,
Certificate = 4,
IllposedCert = 5

  }
  
  /// <summary>
  /// Default is not stored on its own: Get_solution turns it into the integer solution if one
  /// exists, else the basic one, else the interior one.
  /// </summary>
  public enum SolutionType 
  {
Default = 0,
Basic = 1,
Interior = 2,
Integer = 3

  }
  
  public enum SolverStatus 
  {
OK = 0,
Error = 1,
LostRace = 2

  }
  
  public enum ObjectiveSense 
  {
Undefined = 0,
Minimize = 1,
Maximize = 2

  }
  
  public enum StatusKey 
  {
Unknown = 0,
Basic = 1,
SuperBasic = 2,
OnBound = 3,
Infinity = 4

  }
  
  /// <summary>
  /// In Domain_bounds, LessThan and IsFree leave the lower bound at minus infinity and GreaterThan
  /// and IsFree leave the upper bound at plus infinity; every other key puts the domain value on
  /// that side.
  /// </summary>
  public enum RelationKey 
  {
EqualsTo = 0,
LessThan = 1,
GreaterThan = 2,
IsFree = 3,
InRange = 4

  }
  
  public enum QConeKey 
  {
InQCone = 0,
InRotatedQCone = 1,
InPExpCone = 2,
InPPowCone = 3,
InPPowConeSeq = 4,
InDExpCone = 5,
InDPowCone = 6,
InDPowConeSeq = 7,
InPGeoMeanCone = 8,
InDGeoMeanCone = 9,
Positive = 10,
Negative = 11,
Unbounded = 12,
Zero = 13,
InPSDCone = 14,
InSVecPSDCone = 15

  }
  
  public enum DJCDomainType 
  {
EqualTo = 0,
LessThan = 1,
GreaterThan = 2,
IsFree = 3,
InRange = 4,
InQCone = 5,
InRotatedQCone = 6,
InPExpCone = 7,
InPPowCone = 8,
InDExpCone = 9,
InDPowCone = 10,
InOneNormCone = 11,
InInfNormCone = 12,
InPGeoMeanCone = 13,
InDGeoMeanCone = 14,
InPSDCone = 15

  }
  
  /// <summary>
  /// Read by Get_accepted_solution, which passes it to the solution's primal or dual acceptance
  /// check; a new model starts at Anything.
  /// </summary>
  public enum AccSolutionStatus 
  {
Anything = 0,
Optimal = 1,
Feasible = 2,
Certificate = 3

  }
  
  public enum PSDKey 
  {
IsSymPSD = 0,
IsTrilPSD = 1

  }
  
  public interface Variable : Expression
  {
int NumInst();
    
    int Inst( int spoffset, long[] sparsity,
                        int nioffset, long[] nativeidxs);
                        
    void  Inst( int offset, long[] nativeidxs);
                      
    void  Remove();
                      
    void SetLevel(double[] v);
                          
    Variable FromTril(int dim);
                              
    Variable Tril();
                            
    
    Variable Reshape(int dim0, int dim1, int dim2);                
    
    Variable Reshape(int dim0, int dim1);                
    
    Variable Reshape(int dim0);                
    
    Variable Reshape(int[] shape);
                               
    
    void Set_values(double[] value, bool primal);            
    
    double[] Dual();     
    
    double[] Level();
                             
    void Values(int offset, double[] target, bool primal);
                                  
    void  Make_continuous();
                                    
    void  Make_integer();
                                  
    void MakeContinuous();
                             
    void MakeInteger();
                          
                             
    
    Variable Transpose();
                              
    
    
    Variable Pick(int[] i1,int[] i2,int[] i3);    
    
    Variable Pick(int[] i1,int[] i2);    
    
    Variable Pick(int[,] midxs);
                            
    
    Variable Pick(int[] idxs);
    
    Variable Antidiag();
    
    Variable Antidiag(int index);
    
    Variable Diag();
    
    Variable Diag(int index);
    
    
    
    
    Variable Index(int[] idx);
    
    
    Variable Index(int i1,int i2,int i3);
    
    
    Variable Index(int i1,int i2);
    
    
    Variable Index(int i1);
    
    
    Variable Slice(int[] firsta,int[] lasta);
    
    Variable Slice(int first, int last);
    
    
    Expression AsExpr();
  }
  
  /// <summary>
  /// A variable holding a symmetric matrix.
  /// </summary>
  public interface SymmetricVariable : Variable
  {
  }

  public interface Parameter : Expression
  {
Parameter Clone(Model m);
    
    
    void GetAllIndexes(int[] dst,int ofs);
    
    
    int GetIndex(int i);
    
    void GetSp(long[] dest, int offset);
                           
    
    
    Parameter Transpose();
                              
    
    Parameter Pick(int[,] midxs);
    
    Parameter Pick(int[] idxs);
    
    
    Parameter Slice(int[] astart, int[] astop);
    
    Parameter Slice(int start, int stop);
    
    bool IsSparse();
    
    Parameter Reshape(int[] dims); 
    
    int GetNumNonzero();
     
    Expression AsExpr();
    
    double[] GetValue();
    
    void SetValue(double[,] values2);
    
    void SetValue(double[] values);
                           
    void SetValue(double value);
                         
  }

  /// <summary>
  /// The model: it creates variables, constraints and parameters and joins them to the task.
  /// Native indexes: a linear variable element is task column nidx-1 (nidx 0 is the constant term
  /// of an expression), a linear constraint element is task row nidx, a conic constraint element
  /// is AFE -(nidx+1) and a semidefinite variable element is -(nidx+1) in the barvar element list.
  /// </summary>
  public partial class Model : BaseModel
  {
    private string model_name;
    /// <summary>
    /// Shared by every evaluation. Eval_expr clears all three first, so what rs holds is only valid
    /// until the next Eval_expr call.
    /// </summary>
    private WorkStack rs = new WorkStack(), ws = new WorkStack(), xs = new WorkStack();
    /// <summary>
    /// Hands out column blocks by id; freed columns can be handed out again, so a column index
    /// alone does not identify its variable.
    /// </summary>
    private LinkedBlocks var_block_map;
    /// <summary>
    /// Indexed by block id from var_block_map; a slot is null once its variable is removed, which
    /// RemoveVariableBlock uses to refuse a second removal.
    /// </summary>
    private ModelVariable[] vars;
    /// <summary>
    /// Hands out row blocks; task rows are appended only when a block reaches past the task's
    /// current row count.
    /// </summary>
    private RowBlockManager con_blocks;
    /// <summary>
    /// Indexed by block id from con_blocks, null after removal; Check_constraint compares entries
    /// here to tell if a constraint still owns its rows.
    /// </summary>
    private ModelConstraint[] cons;
    // Bounds of the domain of each linear row, before the expression's constant is moved over.
    private double[] con_bl, con_bu;
    /// <summary>
    /// Each is null until a solution of that type is reported, and again after Clear_solutions.
    /// </summary>
    private SolutionStruct sol_itr, sol_bas, sol_itg;
    /// <summary>
    /// Chooses which stored solution the status and value queries read.
    /// </summary>
    private SolutionType solutionptr = SolutionType.Default;
    private AccSolutionStatus acceptable_sol = AccSolutionStatus.Anything;

    public Model() : this("") { }
    /// <summary>
    /// The arrays start at 16 slots; Add_variable and Add_constraint grow vars and cons, and
    /// Add_linear_rows grows con_bl and con_bu to con_blocks' capacity.
    /// </summary>
    public Model(string name) : base(name, null)
    {
      model_name = name;
      var_block_map = new LinkedBlocks();
      vars = new ModelVariable[16];
      con_blocks = new RowBlockManager();
      cons = new ModelConstraint[16];
      con_bl = new double[16];
      con_bu = new double[16];
    }
    /// <summary>
    /// Copies the block maps and bounds, and clones each variable and constraint with Clone(this),
    /// passing the new model; the three solutions are cloned when present, so solution values read
    /// from either model's copy come from its own SolutionStruct.
    /// </summary>
    protected Model(Model m) : base(m)
    {
      model_name = m.model_name;
      var_block_map = new LinkedBlocks(m.var_block_map);
      con_blocks = new RowBlockManager(m.con_blocks);
      vars = new ModelVariable[m.vars.Length];
      for (int i = 0; i < vars.Length; ++i) vars[i] = m.vars[i] == null ? null : m.vars[i].Clone(this);
      cons = new ModelConstraint[m.cons.Length];
      for (int i = 0; i < cons.Length; ++i) cons[i] = m.cons[i] == null ? null : m.cons[i].Clone(this);
      con_bl = Tools.Arraycopy(m.con_bl);
      con_bu = Tools.Arraycopy(m.con_bu);
      sol_itr = m.sol_itr == null ? null : m.sol_itr.Clone();
      sol_bas = m.sol_bas == null ? null : m.sol_bas.Clone();
      sol_itg = m.sol_itg == null ? null : m.sol_itg.Clone();
      solutionptr = m.solutionptr;
      acceptable_sol = m.acceptable_sol;
      Clone_conic(m);
      Clone_psd(m);
      Clone_param(m);
    }
    public virtual Model Clone() { return new Model(this); }

    public virtual string GetName() { return model_name == null ? "" : model_name; }
    public virtual Task GetTask() { return Task_get(); }

    public static void PutLicenseCode(int[] code) { Env_putlicensecode(code); }
    public static void PutLicensePath(string licfile) { Env_putlicensepath(licfile); }
    public static void PutLicenseWait(bool wait) { Env_putlicensewait(wait); }
    public static string GetVersion() { return Env_getversion(); }

    /// <summary>
    /// Every model is flushed before the batch and gets Task_post_solve after it, the same order
    /// that Solve keeps for a single model.
    /// </summary>
    public static SolverStatus[] SolveBatch(bool israce, double maxtime, int numthreads, Model[] models)
    {
      foreach (Model m in models) m.Flush();
      SolverStatus[] res = Env_solve_batch(israce, maxtime, numthreads, models);
      foreach (Model m in models) m.Task_post_solve();
      return res;
    }

    /// <summary>
    /// The order matters: Flush writes parameter values into the task before solving, and
    /// Task_post_solve runs only after the solve returns.
    /// </summary>
    public virtual void Solve() { Flush(); Task_solve(false, null, null); Task_post_solve(); }
    /// <summary>
    /// Same sequence as Solve(), but passes true to Task_solve together with the server and access
    /// token.
    /// </summary>
    public virtual void Solve(string server, string accesstoken) { Flush(); Task_solve(true, server, accesstoken); Task_post_solve(); }
    public virtual void OptserverHost(string addr) { Task_putoptserver_host(addr); }
    public virtual void BreakSolver() { Task_break_solve(); }
    /// <summary>
    /// Flushes first so the analysis covers parameter values set since the last solve or write.
    /// </summary>
    public virtual void AnalyzeProblem(int detail) { Flush(); Task_analyze_problem(detail); }
    public virtual void ToFixedProblem() { Task_tofixedmip(); }
    public virtual void WriteTask(string filename) { Flush(); Task_write(filename); }
    public virtual void WriteTaskStream(string ext, System.IO.BinaryWriter stream) { Flush(); Task_write_stream(ext, stream); }

    public virtual void SetSolverParam(string name, string value) { Parameters.SetParameter(this, name, value); }
    public virtual void SetSolverParam(string name, int value) { Parameters.SetParameter(this, name, value); }
    public virtual void SetSolverParam(string name, double value) { Parameters.SetParameter(this, name, value); }
    public virtual double GetSolverDoubleInfo(string name) { return Task_get_dinf(name); }
    public virtual int GetSolverIntInfo(string name) { return Task_get_iinf(name); }
    public virtual long GetSolverLIntInfo(string name) { return Task_get_liinf(name); }

    public virtual void SetLogHandler(System.IO.TextWriter h) { Task_setLogHandler(h); }
    public virtual void SetDataCallbackHandler(DataCallback h) { Task_setDataCallbackHandler(h); }
    public virtual void SetCallbackHandler(Progress h) { Task_setCallbackHandler(h); }

    #region Solutions
    /// <summary>
    /// Affects every later status, objective and value query, and which solution SetVariableValues
    /// writes.
    /// </summary>
    public virtual void SelectedSolution(SolutionType which) { solutionptr = which; }
    public virtual SolutionType GetSelectedSolution() { return solutionptr; }
    public virtual void AcceptedSolutionStatus(AccSolutionStatus what) { acceptable_sol = what; }
    public virtual AccSolutionStatus GetAcceptedSolutionStatus() { return acceptable_sol; }

    public virtual ProblemStatus GetProblemStatus() { return GetProblemStatus(solutionptr); }
    /// <summary>
    /// Returns Unknown rather than throwing when no solution of that type exists; the two status
    /// getters below return Undefined in that case.
    /// </summary>
    public virtual ProblemStatus GetProblemStatus(SolutionType which)
    {
      SolutionStruct sol = Get_solution(which);
      return sol == null ? ProblemStatus.Unknown : sol.Probstatus;
    }
    public virtual SolutionStatus GetPrimalSolutionStatus() { return GetPrimalSolutionStatus(solutionptr); }
    public virtual SolutionStatus GetPrimalSolutionStatus(SolutionType which)
    {
      SolutionStruct sol = Get_solution(which);
      return sol == null ? SolutionStatus.Undefined : sol.Pstatus;
    }
    public virtual SolutionStatus GetDualSolutionStatus() { return GetDualSolutionStatus(solutionptr); }
    public virtual SolutionStatus GetDualSolutionStatus(SolutionType which)
    {
      SolutionStruct sol = Get_solution(which);
      return sol == null ? SolutionStatus.Undefined : sol.Dstatus;
    }
    /// <summary>
    /// Unlike the status getters, these throw SolutionError when no solution exists or its status
    /// is not acceptable.
    /// </summary>
    public virtual double PrimalObjValue() { return Get_accepted_solution(true).Pobj; }
    public virtual double DualObjValue() { return Get_accepted_solution(false).Dobj; }

    /// <summary>
    /// With Default, a model holding only sol_itr and sol_bas returns sol_bas; with no solution at
    /// all it returns null.
    /// </summary>
    private SolutionStruct Get_solution(SolutionType which)
    {
      switch (which)
      {
        case SolutionType.Interior: return sol_itr;
        case SolutionType.Basic: return sol_bas;
        case SolutionType.Integer: return sol_itg;
        default: return sol_itg != null ? sol_itg : (sol_bas != null ? sol_bas : sol_itr);
      }
    }
    /// <summary>
    /// Every solution value read goes through here, so values are never returned from a solution
    /// whose status fails acceptable_sol.
    /// </summary>
    private SolutionStruct Get_accepted_solution(bool primal)
    {
      SolutionStruct sol = Get_solution(solutionptr);
      if (sol == null)
        throw new SolutionError("Solution not available");
      // Elements were added since the solution was read: read it as the task now holds it.
      if (sol.Sol_numvar != Task_numvar() || sol.Sol_numcon != Task_numcon() ||
          sol.Sol_numbarvar != psd_barxlen || sol.Sol_numacc != Task_numacc())
      {
        // The stored object can be replaced by a newly reported one, so it is fetched again rather
        // than reusing sol.
        Task_post_solve();
        sol = Get_solution(solutionptr);
      }
      // The primal flag chooses which half of the solution must pass: a primal read checks the
      // primal status, a dual read the dual status.
      if (primal ? !sol.IsPrimalAcceptable(acceptable_sol) : !sol.IsDualAcceptable(acceptable_sol))
        throw new SolutionError(primal ? "Primal solution status is not acceptable" : "Dual solution status is not acceptable");
      return sol;
    }

    protected internal override void Clear_solutions() { sol_itr = null; sol_bas = null; sol_itg = null; }

    /// <summary>
    /// Builds a new SolutionStruct sized by the reported counts and fills only the parts the flags
    /// allow; parts not requested stay as the constructor left them.
    /// </summary>
    protected internal override void Report_solution(SolutionType soltype, ProblemStatus prosta,
                                                     SolutionStatus psolsta, SolutionStatus dsolsta,
                                                     double pobj, double dobj,
                                                     int numvar, int numcon, int numbarelm,
                                                     int numacc, int numaccelm,
                                                     bool hasprimal, bool hasdual)
    {
      // The counts are kept in the struct, so Get_accepted_solution can compare them with the task
      // later.
      SolutionStruct sol = new SolutionStruct(numvar, numcon, numbarelm, numacc, numaccelm);
      sol.Probstatus = prosta;
      sol.Pstatus = psolsta;
      sol.Dstatus = dsolsta;
      sol.Pobj = pobj;
      sol.Dobj = dobj;
      // Each part is fetched only when its count is positive.
      if (hasprimal)
      {
        if (numvar > 0) Report_solution_get_xx(sol.Xx);
        if (numcon > 0) Report_solution_get_xc(sol.Xc);
        if (numbarelm > 0) Report_solution_get_barx(sol.Barx);
        if (numacc > 0) Report_solution_get_accx(sol.Accx);
      }
      if (hasdual)
      {
        if (numvar > 0)
        {
          Report_solution_get_slx(sol.Slx);
          Report_solution_get_sux(sol.Sux);
          // The variable dual is the lower minus the upper bound dual: Slx 2.0 and Sux 0.5 give Yx
          // 1.5.
          for (int i = 0; i < numvar; ++i) sol.Yx[i] = sol.Slx[i] - sol.Sux[i];
        }
        if (numcon > 0)
        {
          Report_solution_get_slc(sol.Slc);
          Report_solution_get_suc(sol.Suc);
          // The constraint duals Y are formed the same way from Slc and Suc.
          for (int i = 0; i < numcon; ++i) sol.Y[i] = sol.Slc[i] - sol.Suc[i];
        }
        if (numbarelm > 0) Report_solution_get_bars(sol.Bars);
        if (numacc > 0) Report_solution_get_accy(sol.Accy);
      }
      // Fetched whenever there are AFE cones, whether or not primal or dual values were reported.
      if (numacc > 0) Report_solution_get_accptr(sol.Accptr);
      // Interior and Default both land in sol_itr.
      switch (soltype)
      {
        case SolutionType.Basic: sol_bas = sol; break;
        case SolutionType.Integer: sol_itg = sol; break;
        default: sol_itr = sol; break;
      }
    }

    /// <summary>
    /// Native index j &gt; 0 reads task column j-1, so nidx 5 reads Xx[4]; a negative index is a
    /// semidefinite element read by Barvar_value; 0 gives 0.0.
    /// </summary>
    protected internal virtual void GetVariableValues(bool primal, long[] nidxs, double[] target, int offset)
    {
      SolutionStruct sol = Get_accepted_solution(primal);
      for (int i = 0; i < nidxs.Length; ++i)
      {
        long j = nidxs[i];
        if (j > 0)
          target[offset + i] = primal ? sol.Xx[j - 1] : sol.Yx[j - 1];
        else if (j < 0)
          target[offset + i] = Barvar_value(primal ? sol.Barx : sol.Bars, j);
        else
          target[offset + i] = 0.0;
      }
    }

    /// <summary>
    /// Reads the dual solution. The lower side returns Slx and the upper side returns Sux negated;
    /// semidefinite and zero indexes give 0.0.
    /// </summary>
    protected internal virtual void GetVariableDuals(bool lower, long[] nidxs, double[] target, int offset)
    {
      SolutionStruct sol = Get_accepted_solution(false);
      for (int i = 0; i < nidxs.Length; ++i)
      {
        long j = nidxs[i];
        target[offset + i] = j > 0 ? (lower ? sol.Slx[j - 1] : -sol.Sux[j - 1]) : 0.0;
      }
    }

    /// <summary>
    /// Primal values go into the task's solution (putxxslice defines it if needed, putbarxj takes
    /// the semidefinite ones), after the parameter values, and are read back with the rest of it;
    /// the selected solution, or the interior one when none exists, is written. Dual values are
    /// kept in the model's copy of the solution.
    /// </summary>
    protected internal virtual void SetVariableValues(bool primal, long[] nidxs, double[] values)
    {
      SolutionStruct old = Get_solution(solutionptr);
      SolutionType which = solutionptr;
      // A Default selection is turned into the concrete type of the solution now shown, so the
      // written values replace the one that queries read; with no solution the interior one is
      // written.
      if (which == SolutionType.Default)
        which = old == null ? SolutionType.Interior : (old == sol_itg ? SolutionType.Integer : (old == sol_bas ? SolutionType.Basic : SolutionType.Interior));
      // Dual values go only into the model's copy, and only for linear elements; nothing is
      // written to the task, so an existing solution is required.
      if (!primal)
      {
        if (old == null) throw new SolutionError("Solution not available");
        for (int i = 0; i < nidxs.Length; ++i)
          if (nidxs[i] > 0) old.Yx[nidxs[i] - 1] = values[i];
        return;
      }
      // After Flush, Task_numvar counts every column the model has appended.
      Flush();
      int numvar = Task_numvar();
      double[] xx = new double[numvar];
      // Starts from the old primal values so columns not in nidxs keep theirs. Min covers columns
      // appended since: old Xx of length 3 with numvar 5 copies 3 values and leaves the last two
      // 0.0.
      if (old != null && old.Xx != null) Array.Copy(old.Xx, xx, Math.Min(numvar, old.Xx.Length));
      for (int i = 0; i < nidxs.Length; ++i)
        if (nidxs[i] > 0) xx[nidxs[i] - 1] = values[i];
      // Writes the whole column range 0..numvar, not just the changed columns.
      Task_putxx_slice(which, 0, numvar, xx);
      // Takes the semidefinite elements of nidxs, which the loop above skipped.
      Set_barvar_values(which, nidxs, values);
      Task_post_solve();
    }

    /// <summary>
    /// A row index j &gt;= 0 reads task row j; a negative j is AFE -(j+1), so -1 reads AFE 0
    /// through Acon_value.
    /// </summary>
    protected internal virtual void GetConstraintValues(bool primal, int[] nidxs, double[] target, int offset)
    {
      SolutionStruct sol = Get_accepted_solution(primal);
      for (int i = 0; i < nidxs.Length; ++i)
      {
        int j = nidxs[i];
        target[offset + i] = j >= 0 ? (primal ? sol.Xc[j] : sol.Y[j]) : Acon_value(sol, primal, -(j + 1));
      }
    }

    /// <summary>
    /// Conic elements (negative indexes) have no bound duals here and give 0.0; the upper side is
    /// negated as for variables.
    /// </summary>
    protected internal virtual void GetConstraintDuals(bool lower, int[] nidxs, double[] target, int offset)
    {
      SolutionStruct sol = Get_accepted_solution(false);
      for (int i = 0; i < nidxs.Length; ++i)
      {
        int j = nidxs[i];
        target[offset + i] = j >= 0 ? (lower ? sol.Slc[j] : -sol.Suc[j]) : 0.0;
      }
    }
    #endregion

    #region Expressions
    /// <summary>
    /// Evaluates e onto rs as a dense expression with its terms merged and its parameter code
    /// simplified; the parts are then read through rs's bases.
    /// </summary>
    private void Eval_expr(Expression e)
    {
      // All three stacks are cleared so entries from an earlier evaluation cannot mix into this
      // one.
      rs.Clear(); ws.Clear(); xs.Clear();
      // ExprCompress is applied first and ExprDense last.
      new ExprDense(new ExprOptimizeCode(new ExprCompress(e))).Eval(rs, ws, xs);
      rs.Peek_expr();
    }

    // Splits each element of the evaluated expression into its linear terms (task columns), its
    // constant and its semidefinite terms, the latter kept as (element, barvar element) pairs.
    private void Split_terms(out long[] ptr, out int[] subj, out double[] cof, out double[] cons,
                             System.Collections.Generic.List<long> psd_elm, System.Collections.Generic.List<long> psd_nidx, System.Collections.Generic.List<double> psd_cof)
    {
      // Native index j > 0 is task column j-1, 0 is the constant term and j < 0 is a semidefinite
      // element.
      int nelem = rs.Nelem;
      int[] eptr = rs.I32; long[] nidxs = rs.I64; double[] ecof = rs.F64;
      ptr = new long[nelem + 1];
      cons = new double[nelem];
      int nlin = 0;
      // A first pass counts the linear terms over all Nnz entries so subj and cof can be sized
      // exactly.
      for (int i = 0; i < rs.Nnz; ++i) if (nidxs[rs.Nidxs_base + i] > 0) ++nlin;
      subj = new int[nlin];
      cof = new double[nlin];
      int k = 0;
      // Example: element 0 holding (nidx 3, 2.0), (nidx 0, 5.0) and (nidx -2, 1.0) gives subj [2],
      // cof [2.0], cons[0] 5.0, a semidefinite entry (0, -2, 1.0) and ptr [0, 1]. Several constant
      // entries in one element are summed.
      for (int i = 0; i < nelem; ++i)
      {
        for (int p = eptr[rs.Ptr_base + i]; p < eptr[rs.Ptr_base + i + 1]; ++p)
        {
          long j = nidxs[rs.Nidxs_base + p];
          double c = ecof[rs.Cof_base + p];
          if (j > 0) { subj[k] = (int)(j - 1); cof[k] = c; ++k; }
          else if (j == 0) cons[i] += c;
          else { psd_elm.Add(i); psd_nidx.Add(j); psd_cof.Add(c); }
        }
        // ptr[0] stays 0, so element i's linear terms are ptr[i] up to ptr[i+1].
        ptr[i + 1] = k;
      }
    }
    #endregion

    #region Variables
    /// <summary>
    /// Overloads without a domain use Domain.Unbounded(); those without a shape pass an empty
    /// array, a scalar.
    /// </summary>
    public virtual Variable Variable() { return Variable("", new int[0], Domain.Unbounded()); }
    public virtual Variable Variable(int size) { return Variable("", new int[] { size }, Domain.Unbounded()); }
    public virtual Variable Variable(int[] shape) { return Variable("", shape, Domain.Unbounded()); }
    public virtual Variable Variable(string name) { return Variable(name, new int[0], Domain.Unbounded()); }
    public virtual Variable Variable(string name, int size) { return Variable(name, new int[] { size }, Domain.Unbounded()); }
    public virtual Variable Variable(string name, int d1, int d2) { return Variable(name, new int[] { d1, d2 }, Domain.Unbounded()); }
    public virtual Variable Variable(string name, int[] shape) { return Variable(name, shape, Domain.Unbounded()); }
    /// <summary>
    /// Domain overloads without a shape pass null and leave the shape to Finalize_and_validate.
    /// </summary>
    public virtual Variable Variable(LinearDomain dom) { return Variable("", null, dom); }
    public virtual Variable Variable(int size, LinearDomain dom) { return Variable("", new int[] { size }, dom); }
    public virtual Variable Variable(int[] shape, LinearDomain dom) { return Variable("", shape, dom); }
    public virtual Variable Variable(string name, LinearDomain dom) { return Variable(name, null, dom); }
    public virtual Variable Variable(string name, int size, LinearDomain dom) { return Variable(name, new int[] { size }, dom); }
    public virtual Variable Variable(RangeDomain dom) { return Variable("", null, dom); }
    public virtual Variable Variable(int size, RangeDomain dom) { return Variable("", new int[] { size }, dom); }
    public virtual Variable Variable(int[] shape, RangeDomain dom) { return Variable("", shape, dom); }
    public virtual Variable Variable(string name, RangeDomain dom) { return Variable(name, null, dom); }
    public virtual Variable Variable(string name, int size, RangeDomain dom) { return Variable(name, new int[] { size }, dom); }

    /// <summary>
    /// The bounds count is Nelements, the domain's element count, which sizes the column block
    /// allocated below.
    /// </summary>
    public virtual Variable Variable(string name, int[] shape, LinearDomain dom)
    {
      LinearDomain d = dom.Finalize_and_validate(shape);
      double[] bl, bu;
      Domain_bounds(d, (int)d.Nelements, out bl, out bu);
      int varid; long[] sp; int[] nidxs;
      Alloc_linear_variable(name, d.Shape, d.Sparsity, d.Indexnames, bl, bu, d.Cardinal_flag, out varid, out sp, out nidxs);
      return Add_variable(varid, new LinearVariable(this, name, varid, d.Shape, sp, nidxs));
    }

    /// <summary>
    /// Same steps as the LinearDomain overload, but the bounds come from the range's Lb and Ub and
    /// the result is a RangedVariable.
    /// </summary>
    public virtual Variable Variable(string name, int[] shape, RangeDomain dom)
    {
      RangeDomain d = dom.Finalize_and_validate(shape);
      double[] bl, bu;
      Domain_bounds(d, (int)d.Nelements, out bl, out bu);
      int varid; long[] sp; int[] nidxs;
      Alloc_linear_variable(name, d.Shape, d.Sparsity, d.Indexnames, bl, bu, d.Cardinal_flag, out varid, out sp, out nidxs);
      return Add_variable(varid, new RangedVariable(this, name, varid, d.Shape, sp, nidxs));
    }

    // The bounds of n elements of a domain, one value for all or one each; a missing side is
    // infinite.
    private static void Domain_bounds(LinearDomain d, int n, out double[] bl, out double[] bu)
    {
      // A single domain value is used for every element: GreaterThan with Bnd [1.5] and n = 3
      // gives bl {1.5, 1.5, 1.5} and bu all plus infinity.
      bl = new double[n]; bu = new double[n];
      for (int i = 0; i < n; ++i)
      {
        // A domain without values has bound 0.0.
        double b = d.Bnd == null ? 0.0 : d.Bnd[d.Bnd.Length == 1 ? 0 : i];
        bl[i] = d.Key == RelationKey.LessThan || d.Key == RelationKey.IsFree ? double.NegativeInfinity : b;
        bu[i] = d.Key == RelationKey.GreaterThan || d.Key == RelationKey.IsFree ? double.PositiveInfinity : b;
      }
    }
    private static void Domain_bounds(RangeDomain d, int n, out double[] bl, out double[] bu)
    {
      // Lb and Ub of length 1 are likewise used for every element.
      bl = new double[n]; bu = new double[n];
      for (int i = 0; i < n; ++i)
      {
        bl[i] = d.Lb[d.Lb.Length == 1 ? 0 : i];
        bu[i] = d.Ub[d.Ub.Length == 1 ? 0 : i];
      }
    }

    /// <summary>
    /// Allocates one task column per stored element, with bounds, integrality and names. A sparse
    /// pattern is turned into sorted linear indexes, and the bounds follow that order.
    /// </summary>
    private void Alloc_linear_variable(string name, int[] shape, int[,] sparsity, string[][] indexnames,
                                       double[] bl, double[] bu, bool integral,
                                       out int varid, out long[] sp, out int[] nidxs)
    {
      int n = bl.Length;
      sp = null;
      // Each row of sparsity is one element's multi-index; it is turned into a linear index
      // through the shape's strides, so with strides {s0, s1} index (i, j) becomes i*s0 + j*s1.
      if (sparsity != null)
      {
        long[] strides = Set.Strides(shape);
        long[] lin = new long[n];
        for (int i = 0; i < n; ++i)
          for (int k = 0; k < shape.Length; ++k) lin[i] += sparsity[i, k] * strides[k];
        long[] perm = Tools.Range((long)n);
        // perm is reordered by the linear indexes, and sp and both bound arrays are then taken in
        // that order, so each element keeps its own bounds.
        CommonTools.ArgQsort(perm, lin, null, 0, n);
        sp = new long[n];
        double[] pbl = new double[n], pbu = new double[n];
        for (int i = 0; i < n; ++i) { sp[i] = lin[perm[i]]; pbl[i] = bl[perm[i]]; pbu[i] = bu[perm[i]]; }
        bl = pbl; bu = pbu;
      }
      int[] cols;
      // Columns are allocated only after sorting, so element i of sp gets column cols[i].
      varid = Alloc_columns(n, out cols);
      Put_bounds(false, cols, bl, bu);
      // Cardinal_flag sets integrality for the whole block at creation.
      if (integral) Task_var_putintlist(cols);
      if (name != null && name.Length > 0)
        Task_format_var_names(cols, Name_format(name, shape.Length), shape, sp, indexnames);
      nidxs = new int[n];
      // Stored as column+1 because native index 0 is the constant term: column 0 is nidx 1.
      for (int i = 0; i < n; ++i) nidxs[i] = cols[i] + 1;
    }

    // The name format for the native name generator: "x[%0,%1]" names element (i,j) of x.
    private static string Name_format(string name, int nd)
    {
      // With nd 0 the bare name is returned; nd 3 gives "x[%0,%1,%2]".
      StringBuffer sb = new StringBuffer().A(name);
      if (nd > 0)
      {
        sb.A("[%0");
        for (int i = 1; i < nd; ++i) sb.A(",%").A(i);
        sb.A("]");
      }
      return sb.ToString();
    }

    private int Alloc_columns(int n, out int[] cols)
    {
      int id = var_block_map.Alloc(n);
      cols = new int[n];
      var_block_map.Get(id, cols, 0);
      // Columns are appended only as far as the block reaches. A task with 10 columns and a block
      // whose highest column is 12 needs 3 more; a block of freed columns needs none, and n == 0
      // appends nothing.
      int need = (n > 0 ? var_block_map.Maxidx(id) + 1 : 0) - Task_numvar();
      if (need > 0) Task_append_var(need);
      return id;
    }

    private Variable Add_variable(int varid, ModelVariable v)
    {
      // Grows to at least double: with 16 slots, id 20 grows to 32 and id 40 to 41.
      if (varid >= vars.Length) Array.Resize(ref vars, Math.Max(varid + 1, vars.Length * 2));
      vars[varid] = v;
      return v;
    }

    /// <summary>
    /// Puts bounds on task columns (con false) or rows (con true); an infinite side is no bound.
    /// </summary>
    private void Put_bounds(bool con, int[] idxs, double[] bl, double[] bu)
    {
      // Five passes, one per bound kind, so each kind is set with a single list call; within a
      // kind the indexes keep their input order.
      for (int key = 0; key < 5; ++key)
      {
        var sub = new System.Collections.Generic.List<int>();
        var l = new System.Collections.Generic.List<double>();
        var u = new System.Collections.Generic.List<double>();
        for (int i = 0; i < idxs.Length; ++i)
        {
          bool lo = !double.IsNegativeInfinity(bl[i]), up = !double.IsPositiveInfinity(bu[i]);
          // Kind 0 is free (both sides infinite), 1 upper only, 2 lower only, 3 fixed (equal
          // sides) and 4 ranged. Example: bl minus infinity and bu 3 give kind 1; bl 2 and bu 2
          // give kind 3.
          int k = !lo ? (!up ? 0 : 1) : (!up ? 2 : (bl[i] == bu[i] ? 3 : 4));
          if (k == key) { sub.Add(idxs[i]); l.Add(bl[i]); u.Add(bu[i]); }
        }
        if (sub.Count == 0) continue;
        int[] s = sub.ToArray();
        switch (key)
        {
          case 0: if (con) Task_con_putboundlist_fr(s); else Task_var_putboundlist_fr(s); break;
          case 1: if (con) Task_con_putboundlist_up(s, u.ToArray()); else Task_var_putboundlist_up(s, u.ToArray()); break;
          case 2: if (con) Task_con_putboundlist_lo(s, l.ToArray()); else Task_var_putboundlist_lo(s, l.ToArray()); break;
          case 3: if (con) Task_con_putboundlist_fx(s, l.ToArray()); else Task_var_putboundlist_fx(s, l.ToArray()); break;
          default: if (con) Task_con_putboundlist_ra(s, l.ToArray(), u.ToArray()); else Task_var_putboundlist_ra(s, l.ToArray(), u.ToArray()); break;
        }
      }
    }

    /// <summary>
    /// Native index nidx names task column nidx-1.
    /// </summary>
    protected internal virtual void Varname(int nidx, string name) { Task_var_name(nidx - 1, name); }

    /// <summary>
    /// Columns drops zero and negative native indexes, so semidefinite elements are left unchanged.
    /// </summary>
    protected internal virtual void Make_integer(long[] nidxs) { Task_var_putintlist(Columns(nidxs)); }
    protected internal virtual void Make_continuous(long[] nidxs) { Task_var_putcontlist(Columns(nidxs)); }

    // The task columns of the linear elements among nidxs.
    private static int[] Columns(long[] nidxs)
    {
      var cols = new System.Collections.Generic.List<int>();
      foreach (long j in nidxs) if (j > 0) cols.Add((int)(j - 1));
      return cols.ToArray();
    }

    /// <summary>
    /// Frees the block's columns: they lose their bounds, integrality, objective, row and AFE
    /// coefficients and parameter code, and may be handed out again. A PSD variable's barvars
    /// lose all their terms.
    /// </summary>
    protected internal virtual void RemoveVariableBlock(long varid)
    {
      int id = (int)varid;
      // An id out of range or a null slot means the block is gone, so a second removal throws
      // DeletionError.
      if (id < 0 || id >= vars.Length || vars[id] == null)
        throw new DeletionError("Variable has already been removed");
      // The extensions are removed while the block's columns are still assigned; the columns are
      // read only after that.
      Remove_variable_extension(id);
      Remove_psd_variable(id);
      int[] cols = new int[var_block_map.Blocksize(id)];
      var_block_map.Get(id, cols, 0);
      Remove_parameter_columns(cols);
      // The coefficients are cleared before the block is freed, so a reused column starts with no
      // terms, no bounds and no integrality.
      Task_clearacollist(cols);
      Task_get().emptyafefcollist(cols);
      Task_putclist(cols, new double[cols.Length]);
      Task_var_putboundlist_fr(cols);
      Task_var_putcontlist(cols);
      // Freeing the block lets later allocations hand out the same columns again.
      var_block_map.Free(id);
      vars[id] = null;
    }
    #endregion

    #region Linear constraints
    public virtual Constraint Constraint(Expression expr, LinearDomain dom) { return Constraint("", expr, dom); }
    public virtual Constraint Constraint(Expression expr, RangeDomain dom) { return Constraint("", expr, dom); }
    public virtual Constraint Constraint(ExprLinearDomain exprdom) { return Constraint("", exprdom.Expr, exprdom.Dom); }
    public virtual Constraint Constraint(string name, ExprLinearDomain exprdom) { return Constraint(name, exprdom.Expr, exprdom.Dom); }
    public virtual Constraint Constraint(ExprRangeDomain exprdom) { return Constraint("", exprdom.Expr, exprdom.Dom); }
    public virtual Constraint Constraint(string name, ExprRangeDomain exprdom) { return Constraint(name, exprdom.Expr, exprdom.Dom); }

    public virtual Constraint Constraint(string name, Expression expr, LinearDomain dom)
    {
      Check_model(expr);
      LinearDomain d = dom.Finalize_and_validate(expr.GetShape());
      double[] bl, bu;
      // The row count is the full size of the shape, not a stored count, so each element of the
      // expression gets its own row.
      Domain_bounds(d, (int)Set.Size(d.Shape), out bl, out bu);
      int conid; int[] rows;
      Add_linear_rows(name, expr, d.Shape, d.Indexnames, bl, bu, out conid, out rows);
      return Add_constraint(conid, new LinearConstraint(this, name, conid, d.Shape, rows, d.Indexnames));
    }

    public virtual Constraint Constraint(string name, Expression expr, RangeDomain dom)
    {
      Check_model(expr);
      RangeDomain d = dom.Finalize_and_validate(expr.GetShape());
      double[] bl, bu;
      Domain_bounds(d, (int)Set.Size(d.Shape), out bl, out bu);
      int conid; int[] rows;
      Add_linear_rows(name, expr, d.Shape, d.Indexnames, bl, bu, out conid, out rows);
      return Add_constraint(conid, new RangedConstraint(this, name, d.Shape, rows, conid));
    }

    /// <summary>
    /// Appends one task row per element of expr with the domain bounds bl, bu; the expression's
    /// constant is moved over to the bounds.
    /// </summary>
    private void Add_linear_rows(string name, Expression expr, int[] shape, string[][] indexnames,
                                 double[] bl, double[] bu, out int conid, out int[] rows)
    {
      int n = bl.Length;
      rows = new int[n];
      // Allocate fills rows with the block's task rows, which may be reused rows of removed
      // constraints.
      conid = con_blocks.Allocate(rows);
      // As with columns, rows are appended only beyond the task's current count; n == 0 appends
      // none.
      int need = (n > 0 ? con_blocks.Blocks.Maxidx(conid) + 1 : 0) - Task_numcon();
      if (need > 0) Task_append_con(need);
      // con_bl and con_bu are indexed by task row, so they must cover every row the manager can
      // hand out.
      if (con_blocks.Capacity() > con_bl.Length)
      {
        Array.Resize(ref con_bl, con_blocks.Capacity());
        Array.Resize(ref con_bu, con_blocks.Capacity());
      }
      // The domain bounds are kept before any constant is subtracted, so Update can later shift
      // them by a new constant.
      for (int i = 0; i < n; ++i) { con_bl[rows[i]] = bl[i]; con_bu[rows[i]] = bu[i]; }
      // Put_rows needs the bounds stored above, since Put_row_bounds reads them.
      Put_rows(rows, expr);
      if (name != null && name.Length > 0)
        Task_format_con_names(rows, Name_format(name, shape.Length), shape, null, indexnames);
    }

    // Writes expr into the given rows: coefficients, semidefinite terms, parameter code and bounds.
    private void Put_rows(int[] rows, Expression expr)
    {
      Eval_expr(expr);
      // A size mismatch throws before anything is written to the task.
      if (rs.Nelem != rows.Length)
        throw new DimensionError("Expression shape does not match constraint");
      Store_row_code(con_blocks, rows);
      long[] ptr; int[] subj; double[] cof; double[] cons;
      var pe = new System.Collections.Generic.List<long>();
      var pn = new System.Collections.Generic.List<long>();
      var pc = new System.Collections.Generic.List<double>();
      Split_terms(out ptr, out subj, out cof, out cons, pe, pn, pc);
      // The rows are cleared first so terms from a previous expression, in a reused row or on
      // Update, do not remain.
      Task_cleararowlist(rows);
      Task_putarowlist(rows, ptr, subj, cof);
      Put_row_psd_terms(rows, pe, pn, pc);
      Put_row_bounds(rows, cons);
    }

    private void Put_row_bounds(int[] rows, double[] cons)
    {
      double[] bl = new double[rows.Length], bu = new double[rows.Length];
      // The constant moves to the bound side: x + 3 <= 10 stores bu 10 and gives bound 7; an
      // infinite side stays infinite.
      for (int i = 0; i < rows.Length; ++i) { bl[i] = con_bl[rows[i]] - cons[i]; bu[i] = con_bu[rows[i]] - cons[i]; }
      Put_bounds(true, rows, bl, bu);
    }

    private Constraint Add_constraint(int conid, ModelConstraint c)
    {
      // Grows like vars in Add_variable.
      if (conid >= cons.Length) Array.Resize(ref cons, Math.Max(conid + 1, cons.Length * 2));
      cons[conid] = c;
      return c;
    }

    protected internal virtual void RemoveConstraintBlock(int conid)
    {
      // A negative id is a conic block: -1 is conic block 0.
      if (conid < 0) { Remove_conic_block(-(conid + 1)); return; }
      if (conid >= cons.Length || cons[conid] == null)
        throw new DeletionError("Constraint has already been removed");
      int[] rows = new int[con_blocks.Blocksize(conid)];
      con_blocks.Get(conid, rows, 0);
      // The rows lose their terms and bounds before release, so a reused row starts empty and
      // free; their con_bl and con_bu entries are overwritten when the rows are allocated again.
      Task_cleararowlist(rows);
      Task_con_putboundlist_fr(rows);
      con_blocks.Release(conid, rows);
      Remove_constraint_extension(conid);
      cons[conid] = null;
    }

    // A removed constraint's rows or AFEs may belong to another constraint by now: c must still be
    // the constraint of block conid (negative for a conic block).
    protected internal virtual void Check_constraint(int conid, ModelConstraint c)
    {
      ModelConstraint[] a = conid < 0 ? acons : cons;
      // Conic ids use the same -(id+1) mapping: -3 checks acons[2].
      int id = conid < 0 ? -(conid + 1) : conid;
      if (id >= a.Length || a[id] != c)
        throw new DeletionError("Constraint has been removed");
    }

    /// <summary>
    /// Replaces the rows' expressions with expr.
    /// </summary>
    protected internal virtual void Update(int[] nativeidxs, Expression expr)
    {
      Check_model(expr);
      Check_updatable(nativeidxs);
      // The sign of the first index alone decides between the conic path and the linear path.
      if (nativeidxs.Length > 0 && nativeidxs[0] < 0) { Update_conic(nativeidxs, expr, null); return; }
      // Both arguments are passed by ref, so later steps use whatever Psd_update_rows leaves in
      // them.
      Psd_update_rows(ref nativeidxs, ref expr, true);
      // The whole row is rewritten; its bounds are recomputed from the stored domain minus the new
      // constant.
      Put_rows(nativeidxs, expr);
    }

    /// <summary>
    /// Replaces, in the rows, the coefficients of the variables listed in offs (native indexes,
    /// sorted; 0 stands for the constant) with those of expr; other terms stay.
    /// </summary>
    protected internal virtual void Update(int[] nativeidxs, Expression expr, int[] offs)
    {
      Check_model(expr);
      Check_updatable(nativeidxs);
      if (nativeidxs.Length > 0 && nativeidxs[0] < 0) { Update_conic(nativeidxs, expr, offs); return; }
      Psd_update_rows(ref nativeidxs, ref expr, false);
      int[] si, sj; double[] sv;
      // Every triplet is built before the task is touched, so a throwing check leaves the rows as
      // they were.
      double[] cons = Partial_update(nativeidxs, expr, offs, out si, out sj, out sv);
      // Only the listed variables' coefficients are set; any other term in these rows stays.
      Task_putaijlist(si, sj, sv, si.Length);
      // Bounds change only when offs lists the constant (0 first); otherwise the new constant is
      // ignored.
      if (offs.Length > 0 && offs[0] == 0) Put_row_bounds(nativeidxs, cons);
    }

    /// <summary>
    /// Evaluates expr for an update of the variables in offs in rows (task rows or AFEs): every
    /// listed variable gets the expression's coefficient, or zero, in each row, given as triplets
    /// (si, sj, sv). Returns the expression's constants.
    /// </summary>
    private double[] Partial_update(int[] rows, Expression expr, int[] offs, out int[] si, out int[] sj, out double[] sv)
    {
      Eval_expr(expr);
      // An expression holding parameter code cannot be applied as a partial update.
      if (rs.Ncodeatom > 0) throw new UpdateError();
      if (rs.Nelem != rows.Length)
        throw new DimensionError("Expression shape does not match constraint");
      long[] ptr; int[] subj; double[] cof; double[] cons;
      var pe = new System.Collections.Generic.List<long>();
      var pn = new System.Collections.Generic.List<long>();
      var pc = new System.Collections.Generic.List<double>();
      Split_terms(out ptr, out subj, out cof, out cons, pe, pn, pc);
      if (pe.Count > 0) throw new UpdateError("Semidefinite terms cannot be updated");
      var li = new System.Collections.Generic.List<int>();
      var lj = new System.Collections.Generic.List<int>();
      var lv = new System.Collections.Generic.List<double>();
      // A leading 0 in offs stands for the constant, which goes to the bounds, not into the
      // triplets.
      int first = offs.Length > 0 && offs[0] == 0 ? 1 : 0;
      for (int i = 0; i < rows.Length; ++i)
      {
        for (int q = first; q < offs.Length; ++q)
        {
          double v = 0.0;
          // Terms of one column are summed, and a listed variable absent from the row gets 0.0,
          // which clears its old coefficient. Example: offs {0, 2, 5} and a row term of column 1
          // with 3.0 give triplets (row, 1, 3.0) and (row, 4, 0.0).
          for (long p = ptr[i]; p < ptr[i + 1]; ++p) if (subj[p] == offs[q] - 1) v += cof[p];
          li.Add(rows[i]); lj.Add(offs[q] - 1); lv.Add(v);
        }
        // Every term's native index must appear in offs, which therefore has to be sorted for
        // BinarySearch; a term of column 2 (nidx 3) in that example throws.
        for (long p = ptr[i]; p < ptr[i + 1]; ++p)
          if (Array.BinarySearch(offs, subj[p] + 1) < 0)
            throw new UpdateError("Expression holds a variable that is not updated");
      }
      // The triplet count is the row count times the listed variables.
      si = li.ToArray(); sj = lj.ToArray(); sv = lv.ToArray();
      return cons;
    }
    #endregion

    #region Objective
    public virtual void Objective(ObjectiveSense sense, Expression expr) { Objective("", sense, expr); }
    public virtual void Objective(ObjectiveSense sense, double c) { Objective("", sense, Expr.ConstTerm(c)); }
    public virtual void Objective(string name, ObjectiveSense sense, double c) { Objective(name, sense, Expr.ConstTerm(c)); }
    public virtual void Objective(string name, ObjectiveSense sense, Expression expr)
    {
      Check_model(expr);
      // Only a scalar is allowed, so the evaluation below holds one element and cons[0] is its
      // constant.
      if (expr.GetSize() != 1)
        throw new DimensionError("Objective expression must be a scalar");
      Eval_expr(expr);
      // The objective's parameter code is stored from the freshly evaluated rs, before it is split
      // into terms.
      Store_objective_code();
      long[] ptr; int[] subj; double[] cof; double[] cons;
      var pe = new System.Collections.Generic.List<long>();
      var pn = new System.Collections.Generic.List<long>();
      var pc = new System.Collections.Generic.List<double>();
      Split_terms(out ptr, out subj, out cof, out cons, pe, pn, pc);
      // ptr is not needed: all linear terms of the single element form the objective, and Maximize
      // is passed as a flag.
      Task_putobjective(sense == ObjectiveSense.Maximize, subj, cof, cons[0]);
      // Element indexes in pe are all 0 here, so only the barvar indexes and coefficients are
      // passed.
      Put_objective_psd_terms(pn, pc);
      Task_putobjectivename(name);
    }
    #endregion

    // Refuses an expression of another model, as the expression classes refuse mixing models.
    private void Check_model(Expression expr) { BaseExpression.ModelFrom(this, expr); }

    // Writes what the task must hold before it is solved or written.
    private void Flush() { Flush_parameters(); }
  }
}
