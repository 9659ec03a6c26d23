/*
 * Wraps one solver task, held in a private field, behind protected helper methods that derived
 * model classes call to build a problem, name its parts, solve it and read the results back. Every
 * instance creates its task on a single static environment, which globalEnv creates on first use.
 * Each constructor sets fixed task parameters, sends the task's log to an optional TextWriter and
 * installs a per-model break callback. Most helpers that change problem data clear Synched, and
 * many wrap the library's EvnerelException in UnexpectedError. After a solve, Task_post_solve
 * clears the stored solutions and calls Report_task_solution once for each defined solution type;
 * that method sets cursol, so the Report_solution_get_* readers called from the abstract
 * Report_solution read that solution.
 */
using System;
using System.Collections.Generic;

namespace evnerel.fusion
{
  public abstract class BaseModel : IDisposable
  {
    /// <summary>
    /// Shared by every instance; globalEnv creates it on the first call, and nothing here replaces
    /// or disposes it.
    /// </summary>
    private static Env _global_env;
    /// <summary>
    /// Goes up on every globalEnv call, including calls from the license helpers and the batch
    /// solve, and goes down once for each task that Dispose releases.
    /// </summary>
    private static int env_counter;
    /// <summary>
    /// Set to null by Dispose and by a failed constructor; the Task_* helpers use it directly, so
    /// calling them after that throws NullReferenceException.
    /// </summary>
    private Task task;
    private string modelname;
    private DataCallback user_callback = null;
    private Progress user_progress = null;
    /// <summary>
    /// While this is null, WriteStream drops log text and Task_solve skips the solution summary.
    /// </summary>
    private System.IO.TextWriter logwriter = null;
    /// <summary>
    /// Cleared by helpers that change problem data and by Task_solve.
    /// </summary>
    protected internal bool Synched;
    /// <summary>
    /// The solution type chosen by the latest Report_task_solution call; every
    /// Report_solution_get_* reader reads from it.
    /// </summary>
    private soltype cursol;
    private long cumtime;

    // Call-back from Report_task_solution to extract solution from Task object.
    protected internal abstract void Clear_solutions();
    /// <summary>
    /// Called once for each defined solution, with cursol already set so the override can call the
    /// Report_solution_get_* readers; pobj is 0.0 when hasprimal is false, and dobj is 0.0 when
    /// hasdual is false.
    /// </summary>
    protected internal abstract void Report_solution(SolutionType soltype,
                                       ProblemStatus prosta,
                                       SolutionStatus psolsta, SolutionStatus dsolsta,
                                       double   pobj,double dobj,
                                       int    numvar, int numcon,
                                       int    numbarelm,
                                       int    numacc, int numaccelm,
                                       bool   hasprimal,bool hasdual);

    // Forwards to the log writer
    protected internal void WriteStream(string msg)
    {
      // With no writer set, the message is dropped; Flush after each write sends the text on at
      // once instead of leaving it in the writer's buffer.
      if (logwriter != null)
      {
        logwriter.Write(msg);
        logwriter.Flush();
      }
    }
        
    // Get a global environment
    protected internal static Env globalEnv()
    {
      // Creates the environment the first time and counts every call; a library error during
      // creation is raised as UnexpectedError.
      try
      {
        if (_global_env == null)
        {
          _global_env = new Env(null, true);
        }
        env_counter++;
        return _global_env;
      } catch(EvnerelException e)
      {
        throw new UnexpectedError(e.ToString());
      }
    }

    /// <summary>
    /// All three license helpers go through globalEnv, so each call creates the shared environment
    /// if needed and also raises env_counter.
    /// </summary>
    protected internal static void Env_putlicensecode(int[] code)
    {
      globalEnv().putlicensecode(code);
    }
    protected internal static void Env_putlicensepath(string licfile)
    {
      globalEnv().putlicensepath(licfile);
    }
    protected internal static void Env_putlicensewait(bool wait)
    {
      // The environment takes the flag as an integer, so true becomes 1 and false 0.
      globalEnv().putlicensewait(wait?1:0);
    }
    protected internal static string Env_getversion()
    {
      int major,minor,build;
      // A static call that does not go through globalEnv; major 10, minor 1 and build 5 would give
      // "10.1.5".
      Env.getversion(out major,out minor,out build);
      return String.Format("{0}.{1}.{2}",major,minor,build);
    }

    /// <summary>
    /// One per model; the constructors install it as the progress callback, the setters wrap it in
    /// UserBreakCallback, Task_break_solve sets its flag and Task_solve clears it.
    /// </summary>
    private BreakCallback breaksolve = new BreakCallback();

    /// <summary>
    /// Creates the task on the shared environment and configures it; if any step throws, the
    /// finally block disposes the half-built task, sets the field to null and lets the exception go
    /// on.
    /// </summary>
    protected internal BaseModel(string name,string licpath)
    {
      modelname = name;
      task = new Task(globalEnv(),0,0);
      bool success = false;
      try
      {
        task.putintparam(iparam.log_expand,0);
        task.putintparam(iparam.remove_unused_solutions,1);
        // A null name leaves the task's own name unchanged.
        if (name != null) task.puttaskname(name);
        logwriter = null;
        // Log output goes to a LogWr bound to this model; logwriter starts out null, so nothing is
        // written until Task_setLogHandler supplies a writer.
        task.set_Stream(streamtype.log,new LogWr(this));
        // Without this callback, a Task_break_solve request would not reach the optimizer.
        task.ProgressCB = breaksolve;
        // Set last, so success stays false if any earlier call throws.
        success = true;
      }
      finally
      {
        if (!success)
        {
          task.Dispose();
          task = null;
        }
      }
    }

    /// <summary>
    /// Builds this task as a copy of the other model's task, then reapplies the same parameters and
    /// installs this model's own log stream and break callback, so the two models do not share
    /// callbacks.
    /// </summary>
    protected internal BaseModel(BaseModel that)
    {
      modelname = that.modelname;
      // The copy is made outside the try block, so if it fails no cleanup is needed.
      task = new Task(that.task);

      bool success = false;
      try
      {
        task.putintparam(iparam.log_expand,0);
        task.putintparam(iparam.remove_unused_solutions,1);
        logwriter = null;
        task.set_Stream(streamtype.log,new LogWr(this));
        task.ProgressCB = breaksolve;
        success = true;
      }
      finally
      {
        // As in the other constructor, a failed setup disposes the copied task and leaves the
        // field null.
        if (!success)
        {
          task.Dispose();
          task = null;
        }
      }
    }

    /// <summary>
    /// The name is looked up through SolverInfo first; an unknown name throws NameError without
    /// touching the task.
    /// </summary>
    protected internal double Task_get_dinf(string name)
    {
      dinfitem item;
      if (!SolverInfo.getdouinf(name,out item))
        throw new NameError("Invalid double info name");
      return task.getdouinf(item);
    }
    protected internal int Task_get_iinf(string name)
    {
      iinfitem item;
      if (!SolverInfo.getintinf(name,out item))
        throw new NameError("Invalid integer info name");
      return task.getintinf(item);
    }
    protected internal long Task_get_liinf(string name)
    {
      liinfitem item;
      if (!SolverInfo.getlintinf(name,out item))
        throw new NameError("Invalid long integer info name");
      return task.getlintinf(item);
    }
    /// <summary>
    /// All three overloads pass the parameter name and value straight to the task; library errors
    /// are not wrapped here.
    /// </summary>
    protected internal void Task_put_param(string name,string value)
    {
      task.putnastrparam(name,value);
    }
    protected internal void Task_put_param(string name,double value)
    {
      task.putnadouparam(name,value);
    }
    protected internal void Task_put_param(string name,Int32 value)
    {
      task.putnaintparam(name,value);
    }
    /// <summary>
    /// Passing null turns logging off again.
    /// </summary>
    protected internal void Task_setLogHandler(System.IO.TextWriter h)
    {
      logwriter = h;
    }

    protected void Task_setDataCallbackHandler(DataCallback callback)
    {
      // Stored only; the UserBreakCallback built below is what the task actually calls.
      this.user_callback = callback;
      // Only one progress callback is installed on the task. Setting this one replaces any earlier
      // user callback, and the break request is still answered.
      task.set_Progress(new UserBreakCallback(breaksolve, callback));
    }
    /// <summary>
    /// Like Task_setDataCallbackHandler, but for a Progress callback; whichever setter runs last
    /// decides the installed callback, and the break request still works.
    /// </summary>
    protected void Task_setCallbackHandler(Progress callback)
    {
      this.user_progress = callback;
      task.set_Progress(new UserBreakCallback(breaksolve, callback));
    }
    /// <summary>
    /// ptr must hold idxs.Length+1 offsets into subj and cof, and row idxs[i] takes positions
    /// ptr[i] up to ptr[i+1]-1. For idxs {4,7} and ptr {0,2,5}, startptr is {0,2} and endptr is
    /// {2,5}, so row 4 gets entries 0 and 1 and row 7 gets entries 2 to 4.
    /// </summary>
    protected internal void Task_putarowlist(int[] idxs,  long[] ptr,  int[] subj,  double[] cof)
    {
      Synched = false;
      try
      {
        int Length = idxs.Length;
        long[] startptr = new long[Length], endptr = new long[Length];
        // A ptr shorter than idxs.Length+1 throws IndexOutOfRangeException here, before the task
        // is changed.
        for (int i=0; i < Length; ++i)
        {
          startptr[i]=ptr[i]; endptr[i]=ptr[i+1];
        }
        task.putarowlist(idxs, startptr, endptr, subj, cof);
      } catch(EvnerelException e) {throw new UnexpectedError(e.ToString());}
    }

    /// <summary>
    /// Empties the linear part of each listed row and then deletes that row's PSD terms.
    /// </summary>
    protected internal void Task_cleararowlist(int[] sub)
    {
      Synched = false;
      try {
        int num = sub.Length;
        int[] empty_subj = new int[]{};
        double[] empty_cof = new double[]{};
        long[] ptr = new long[num];
        for (int i=0; i < num; ++i)
        {
          ptr[i]=0;
        }
        // The same all-zero array serves as both start and end, so each row gets an empty range of
        // the empty coefficient arrays.
        task.putarowlist(sub, ptr, ptr, empty_subj, empty_cof);

        // Zero out PSD terms
        long numbaranz;
        task.getnumbaranz(out numbaranz);
        // The PSD pass runs only when the task has some barA entries.
        if (numbaranz > 0)
        {
          int numnz = (int)numbaranz;
          // Used as a set of the rows being cleared; a duplicate index in sub makes Add throw
          // ArgumentException, which the catch below does not wrap.
          System.Collections.Generic.Dictionary<int,bool> set = new System.Collections.Generic.Dictionary<int,bool>();
          for (int i=0; i < num; ++i)
          {
            set.Add(sub[i],true);
          }
          long[] nzpsd = new long[numnz];
          // Fills nzpsd with one index for each barA nonzero, numnz in all.
          task.getbarasparsity(out numbaranz,nzpsd);
          long[] empty_struct = new long[]{};
          for (int i=0; i < numnz; ++i)
          {
            long idx = nzpsd[i];
            int idxi;
            int idxj;
            task.getbaraidxij(idx,out idxi,out idxj);
            // Only entries whose row is in the set are replaced, and the replacement is an empty
            // term list, so entries in other rows stay as they were.
            if (set.ContainsKey(idxi))
            {
              task.putbaraij(idxi,idxj,empty_struct,empty_cof);
            }
          }
        }
      } catch(EvnerelException e) {throw new UnexpectedError(e.ToString());}
    }
    /// <summary>
    /// Column version of the linear clearing in Task_cleararowlist; it does not touch PSD terms.
    /// </summary>
    protected internal void Task_clearacollist(int[] sub)
    {
      Synched = false;
      int num = sub.Length;
      int[] empty_subj = new int[]{};
      double[] empty_cof = new double[]{};
      long[] ptr = new long[num];
      try
      {
        for (int i=0; i < num; ++i)
        {
          ptr[i]=0;
        }
        task.putacollist(sub, ptr, ptr, empty_subj, empty_cof);
      } catch (EvnerelException e) {throw new UnexpectedError(e.ToString());}
    }
    /// <summary>
    /// Only the first num triplets are used. An array longer than num is cut down to a copy of its
    /// first num entries, and an array of exactly that length is passed as is. With num 3 and subi
    /// of length 5, subi[0..2] is copied. An array shorter than num makes Array.Copy throw.
    /// </summary>
    protected internal void Task_putaijlist(int[] subi_,
                                int[] subj_,
                                double[] cof_,
                                long num)
    {
      Synched = false;
      
      int[] subi;
      if (subi_.Length != num)
      {
        subi = new int[(int)num];
        Array.Copy(subi_,0,subi,0,(int)num);
      }
      else
        subi = subi_;
          
      int[] subj;
      if (subj_.Length != num)
      {
        subj = new int[(int)num];
        Array.Copy(subj_,0,subj,0,(int)num);
      }
      else
        subj = subj_;
 
      double[] cof;
      if (cof_.Length != num)
      {
        cof = new double[(int)num];
        Array.Copy(cof_,0,cof,0,(int)num);
      }
      else
        cof = cof_;

      try {task.putaijlist(subi, subj, cof);}
      catch (EvnerelException e) {throw new UnexpectedError(e.ToString());}
    }
    
    /// <summary>
    /// Appends one sparse symmetric matrix for each entry of dim, where nz[k] gives how many
    /// triplets of subk, subl and val belong to matrix k; returns the task's indices for the new
    /// matrices.
    /// </summary>
    protected internal long[] Task_appendsymmatlist(int[] dim, long[] nz,
                                        int[] subk, int[] subl, double[] val)
    {
      long[] matidx = new long[dim.Length];
      task.appendsparsesymmatlist(dim, nz, subk, subl, val, matidx);
      return matidx;
    }
    /// <summary>
    /// Each pair (subi[i], subj[i]) gets exactly one term, matrix matidx[i] with weight 1.0;
    /// alpha[i]=i and beta[i]=i+1 mark that single position. For three entries, alpha is {0,1,2}
    /// and beta is {1,2,3}.
    /// </summary>
    protected internal void Task_putbaraijlist(int[] subi, int[] subj, long[] matidx)
    {
      int num=subi.Length;
      long[] alpha = new long[num];
      long[] beta = new long[num];
      double[] val = new double[num];
      for (int i=0; i < num; ++i)
      {
        alpha[i]=i; beta[i]=i+1;
        val[i]=1.0;
      }
      task.putbaraijlist(subi, subj, alpha, beta, matidx, val);
    }
    /// <summary>
    /// ptr has subi.Length+1 offsets: row subi[i] takes entries ptr[i] up to ptr[i+1]-1 of subj and
    /// matidx. Each entry gets weight 1.0, and weightidx is filled with 1 for every entry.
    /// </summary>
    protected internal void Task_putbararowlist(int[] subi,
                                                long[] ptr,
                                                int[] subj,
                                                long[] matidx)
    {
      int numi = subi.Length;
      int numj = subj.Length;
      long[] ptri=new long[numi];
      long[] ptre=new long[numi];
      for (int i=0; i < numi; ++i)
      {
        ptri[i]=ptr[i]; ptre[i]=ptr[i+1];
      }
      long[] weightidx=new long[numj];
      double[] weight=new double[numj];
      for (int i=0; i < numj; ++i)
      {
        weightidx[i]=1; weight[i]=1.0;
      }
      task.putbararowlist(subi,ptri,ptre,subj,weightidx,matidx,weight);
    }
    /// <summary>
    /// Passes the triplets (subj, subk, subl, val) unchanged as block triplets of the barC part of
    /// the objective.
    /// </summary>
    protected internal void Task_putbarc(int[] subj, int[] subk, int[] subl, double[] val)
    {
      task.putbarcblocktriplet(subj, subk, subl, val);
    }
    protected internal void Task_putobjectivename(string name)
    {
      try
      {
        // A null name is stored as the empty string.
        if (name != null)
          task.putobjname(name);
        else
          task.putobjname("");
      } catch (EvnerelException e) {throw new UnexpectedError(e.ToString());}
    }

    /// <summary>
    /// Builds a dense coefficient vector over all current variables and writes all of it, so
    /// variables missing from subj get 0, and repeated indices add up. For subj {2,2,5} and cof
    /// {1,3,-1}, c[2] is 4, c[5] is -1 and every other entry is 0. It then sets the constant term
    /// and the objective sense.
    /// </summary>
    protected internal void Task_putobjective(bool maximize, int[] subj, double[] cof, double cfix)
    {
      Synched = false;
      try {
        double[] c=new double[task.getnumvar()];
        // Range(c.Length) gives the full list of variable indices used to write the whole vector.
        int[] subi = evnerel.fusion.Utils.Tools.Range(c.Length);
        for(int i=0; i < subj.Length; ++i)
          c[subj[i]]+=cof[i];

        task.putclist(subi, c);
        task.putcfix(cfix);
        task.putobjsense(maximize?evnerel.objsense.maximize:evnerel.objsense.minimize);
      } catch (EvnerelException e) {throw new UnexpectedError(e.ToString());}
    }
    /// <summary>
    /// Unlike Task_putobjective, only the listed coefficients change; the constant term and the
    /// sense are left as they are.
    /// </summary>
    protected void Task_putclist(int[] subj, double[] cof)
    {
      Synched = false;
      try {task.putclist(subj, cof);}
      catch (EvnerelException e) {throw new UnexpectedError(e.ToString());}
    }

    /// <summary>
    /// Can only shrink: when the task has more than num variables, it removes the indices that
    /// Range(num,numvar) yields. A num at or above the current count does nothing, and Synched is
    /// not cleared.
    /// </summary>
    protected void Task_setnumvar(int num)
    {
      try { 
        int numvar = task.getnumvar();
        if (numvar > num)
        {
          int[] idxs = evnerel.fusion.Utils.Tools.Range(num,numvar);
          task.removevars(idxs);
        }
      } catch(EvnerelException e) {throw new UnexpectedError(e.ToString());}
    }

    protected internal void Task_write(string filename)
    {
      try{
        // The parameter is set on the task and stays set after the write.
        task.putintparam(iparam.opf_write_solutions,1);
        task.writedata(filename);
      } catch(EvnerelException e) {throw new UnexpectedError(e.ToString());}
    }

    protected internal void Task_analyze_problem(int detail)
    {
      try
      {
        task.putintparam(iparam.log_ana_pro, detail);
        task.analyzeproblem(evnerel.streamtype.log);
      }
      catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
    }

    /// <summary>
    /// ext is split on '.': the first part picks the data format and the second picks the
    /// compression. "task.zst" gives the task format with zstd, and "mps" gives mps with no
    /// compression. An unknown format name keeps the mps default, an unknown or missing suffix
    /// means no compression, further parts are ignored, and the name match is case-sensitive.
    /// </summary>
    protected internal void Task_write_stream(string ext, System.IO.BinaryWriter stream) {
      try{
        dataformat data_win = dataformat.mps;
        compresstype compress_win = compresstype.none;
        string[] parts = ext.Split(new Char[] {'.'});
        string data_str = parts[0];
        string compress_str = "";
        if (parts.Length > 1)
        {
          compress_str = parts[1];
        }
        if (data_str.Equals("cbf"))
          data_win = dataformat.cb;
        else if (data_str.Equals("ptf"))
          data_win = dataformat.ptf;
        else if (data_str.Equals("opf"))
          data_win = dataformat.op;
        else if (data_str.Equals("lp"))
          data_win = dataformat.lp;
        else if (data_str.Equals("mps"))
          data_win = dataformat.mps;
        else if (data_str.Equals("jtask"))
          data_win = dataformat.json_task;
        else if (data_str.Equals("task"))
          data_win = dataformat.task;
        if (compress_str.Equals("gz"))
        {
          compress_win = compresstype.gzip;
        }
        else if (compress_str.Equals("zst"))
        {
          compress_win = compresstype.zstd;
        }
        else
        {
          compress_win = compresstype.none;
        }
        task.putintparam(iparam.opf_write_solutions,1);
        task.writedatastream(data_win, compress_win, stream);
      } catch(EvnerelException e) {throw new UnexpectedError(e.ToString());}
    }
    /// <summary>
    /// Returns the live task, not a copy; changes made through it do not clear Synched.
    /// </summary>
    protected internal Task Task_get()
    {
      return task;
    }
    /// <summary>
    /// The copy is independent of this model, and the caller must dispose it.
    /// </summary>
    protected internal Task Clonetask()
    {
      return new Task (task);
    }

    protected internal void Task_break_solve()
    {
      // Only raises the flag; Task_solve clears the flag when a solve starts, so a request made
      // before a solve begins is lost.
      breaksolve.BreakFlag(true);
    }
    protected internal void Task_putoptserver_host(string addr)
    {
      task.putoptserverhost(addr);
    }
    /// <summary>
    /// Only the library's Error type is turned into IntegerFixingError; other exceptions pass
    /// unchanged.
    /// </summary>
    protected internal void Task_tofixedmip()
    {
      try {
        task.tofixedproblem();
      }
      catch (Error err)
      {
        throw new IntegerFixingError(err.ToString());
      }
    }
    /// <summary>
    /// These readers take a slice that starts at 0 and is v.Length long from the cursol solution,
    /// so the caller sizes v to the item count, for example numvar for xx or numcon for xc.
    /// </summary>
    protected internal void Report_solution_get_xx(double[] v)
    {
      task.getxxslice(cursol,0,v.Length,v);
    }
    protected internal void Report_solution_get_slx(double[] v)
    {
      task.getslxslice(cursol,0,v.Length,v);
    }
    protected internal void Report_solution_get_sux(double[] v)
    {
      task.getsuxslice(cursol,0,v.Length,v);
    }
    protected internal void Report_solution_get_xc(double[] v)
    {
      task.getxcslice(cursol,0,v.Length,v);
    }
    protected internal void Report_solution_get_slc(double[] v)
    {
      task.getslcslice(cursol,0,v.Length,v);
    }
    protected internal void Report_solution_get_suc(double[] v)
    {
      task.getsucslice(cursol,0,v.Length,v);
    }
    protected internal void Report_solution_get_barx(double[] v)
    {
      // Reads barx for every PSD variable (0 to getnumbarvar()), and v.Length is given as the size
      // of the output.
      task.getbarxslice(cursol,0,task.getnumbarvar(),v.Length,v);
    }
    protected internal void Report_solution_get_bars(double[] v)
    {
      task.getbarsslice(cursol,0,task.getnumbarvar(),v.Length,v);
    }
    protected internal void Report_solution_get_accx(double[] v)
    {
      // The ACC values are computed by evaluateaccs from the cursol solution, not read from a
      // slice.
      task.evaluateaccs(cursol,v);
    }
    /// <summary>
    /// Puts each ACC's dual vector into v one after another, in ACC order, so v must hold the total
    /// of all ACC sizes. With sizes 3 and 2, the first fills v[0..2] and the second fills v[3..4].
    /// </summary>
    protected internal void Report_solution_get_accy(double[] v)
    {
        long pos = 0;
        long numacc = task.getnumacc();
        for (int i = 0; i < numacc; ++i)
        {
            long n = task.getaccn((long)i);
            double[] y = new double[n];
            task.getaccdoty(cursol, (long)i, y);
            for (int j = 0; j < n; ++j)
                v[(int)pos + j] = y[j];
            pos = pos + n;
        }
    }
    /// <summary>
    /// Writes each ACC's start offset in the layout used by Report_solution_get_accy; sizes 3 and 2
    /// give {0,3}. There is no closing entry, so v needs only numacc slots.
    /// </summary>
    protected internal void Report_solution_get_accptr(int[] v)
    {
        long pos = 0;
        long numacc = task.getnumacc();
        for (int i = 0; i < numacc; ++i)
        {
            v[i] = (int)pos;
            pos = pos + task.getaccn((long)i);
        }
    }

    /// <summary>
    /// Turns the library's solution and problem status for st into the fusion enums, decides which
    /// objective values can be read, sets cursol, and passes everything to Report_solution.
    /// </summary>
    private void Report_task_solution(soltype st,
        int numvar, int numcon,
        int numbarelm,
        long numacc, long numaccelm)
    {
      solsta sta;
      task.getsolsta(st,out sta);
      prosta pro;
      task.getprosta(st,out pro);
      
      SolutionStatus psolsta;
      SolutionStatus dsolsta;

      bool ok_primal=false;
      bool ok_dual=false;

      // A primal certificate counts as primal data and a dual certificate as dual data; for
      // example, prim_infeas_cer fills only the dual side. Any status not listed maps both sides
      // to Unknown and marks both as available.
      switch (sta)
      {
        case solsta.optimal          :
          psolsta=SolutionStatus.Optimal;
          dsolsta=SolutionStatus.Optimal;
          ok_primal=true;
          ok_dual=true;
          break;
        case solsta.integer_optimal  :
          psolsta=SolutionStatus.Optimal;
          dsolsta=SolutionStatus.Undefined;
          ok_primal=true;
          break;
        case solsta.prim_and_dual_feas   :
          psolsta=SolutionStatus.Feasible;
          dsolsta=SolutionStatus.Feasible;
          ok_primal=true;
          ok_dual=true;
          break;
        case solsta.prim_feas            :
          psolsta=SolutionStatus.Feasible;
          dsolsta=SolutionStatus.Undefined;
          ok_primal=true;
          break;
        case solsta.dual_feas            :
          psolsta=SolutionStatus.Undefined;
          dsolsta=SolutionStatus.Feasible;
          ok_dual=true;
          break;
        case solsta.prim_infeas_cer      :
          psolsta=SolutionStatus.Undefined;
          dsolsta=SolutionStatus.Certificate;
          ok_dual=true;
          break;
        case solsta.dual_infeas_cer      :
          psolsta=SolutionStatus.Certificate;
          dsolsta=SolutionStatus.Undefined;
          ok_primal=true;
          break;
        case solsta.prim_illposed_cer    :
          psolsta=SolutionStatus.Undefined;
          dsolsta=SolutionStatus.IllposedCert;
          ok_dual=true;
          break;
        case solsta.dual_illposed_cer    :
          psolsta=SolutionStatus.IllposedCert;
          dsolsta=SolutionStatus.Undefined;
          ok_primal=true;
          break;
        default:
          psolsta = SolutionStatus.Unknown;
          dsolsta = SolutionStatus.Unknown;
          ok_dual=true; ok_primal=true;
          break;
      }
      // Now modify the solsta in mip case
      if (st == evnerel.soltype.itg)
      {
        // For integer solutions, dsolsta is always Undefined and no dual objective is read; if the
        // problem is also primal infeasible, the primal side is dropped as well, so both
        // objectives are reported as 0.0.
        dsolsta = SolutionStatus.Undefined;
        ok_dual=false;
        if (pro == evnerel.prosta.prim_infeas)
        {
          psolsta = SolutionStatus.Undefined;
          ok_primal = false;
        }
      }

      // Objectives are read only for available sides; otherwise 0.0 is passed on.
      double pobj=0.0; 
      if (ok_primal)
        task.getprimalobj(st,out pobj);
      double dobj=0.0;
      if (ok_dual)
        task.getdualobj(st,out dobj);
      ProblemStatus psta;
      // Problem statuses that are not listed fall back to Unknown.
      switch (pro)
      {
        case prosta.unknown: psta=ProblemStatus.Unknown; break;
        case prosta.prim_and_dual_feas: psta=ProblemStatus.PrimalAndDualFeasible; break;
        case prosta.prim_feas: psta=ProblemStatus.PrimalFeasible; break;
        case prosta.dual_feas: psta=ProblemStatus.DualFeasible; break;
        case prosta.prim_infeas: psta=ProblemStatus.PrimalInfeasible; break;
        case prosta.dual_infeas: psta=ProblemStatus.DualInfeasible; break;
        case prosta.prim_and_dual_infeas: psta=ProblemStatus.PrimalAndDualInfeasible; break;
        case prosta.ill_posed: psta=ProblemStatus.IllPosed; break;
        case prosta.prim_infeas_or_unbounded: psta=ProblemStatus.PrimalInfeasibleOrUnbounded; break;
        default: psta=ProblemStatus.Unknown; break;
      }
      SolutionType ssta;
      // Solution types that are not listed are reported as Interior.
      switch (st)
      {
        case evnerel.soltype.bas: ssta=SolutionType.Basic; break;
        case evnerel.soltype.itr: ssta=SolutionType.Interior; break;
        case evnerel.soltype.itg: ssta=SolutionType.Integer; break;
        default: ssta=SolutionType.Interior; break;
      }
      // Must be set before Report_solution runs, because the readers it calls use cursol.
      this.cursol=st;
      Report_solution(ssta,
                      psta, psolsta, dsolsta,
                      pobj,dobj,
                      numvar,numcon,numbarelm,
                      (int)numacc,(int)numaccelm,
                      ok_primal, ok_dual);
    }
    /// <summary>
    /// Solves several models on the shared environment with optimizebatch and returns one
    /// SolverStatus for each model, in input order.
    /// </summary>
    protected internal static SolverStatus[] Env_solve_batch(bool israce,
                                                             double timelimit,
                                                             int numthreads,
                                                             Model[] models)
    {
      int num = models.Length;
      SolverStatus[] r = new SolverStatus[num];
      Task[] tasks = new Task[num];
      evnerel.rescode[] trm = new evnerel.rescode[num];
      evnerel.rescode[] solveres = new evnerel.rescode[num];
      bool succ = false;
      for (int i = 0; i < num; ++i)
      {
        tasks[i] = models[i].GetTask();
        // Both codes start as err_unknown, so a model the batch never sets reports Error.
        trm[i] = evnerel.rescode.err_unknown;
        solveres[i] = evnerel.rescode.err_unknown;
      }
      try
      {
        globalEnv().optimizebatch(israce,timelimit,numthreads,tasks,trm,solveres);
        succ = true;
      }
      catch (evnerel.Error err)
      {
        // A library Error clears the solutions of every model in the finally block and is then
        // raised as OptimizeError.
        throw new OptimizeError(err.ToString());
      }
      catch (evnerel.Warning)
      { 
        // OK
      }
      finally
      {
        // succ stays false after a caught Warning too, so every model's solutions are cleared, but
        // statuses are still computed below.
        if (!succ)
          for (int i = 0; i < num; ++i)
          {
            models[i].Clear_solutions();
          }
      }

      for (int i = 0; i < num; ++i)
      {
        // A model counts as OK only if its solve returned ok and its termination code is not a
        // lost race. Any other result is Error.
        r[i] = (solveres[i] != evnerel.rescode.ok 
                ? SolverStatus.Error 
                : (trm[i] == evnerel.rescode.trm_lost_race 
                   ? SolverStatus.LostRace
                   : SolverStatus.OK));
      }
      return r;
    }

    /// <summary>
    /// Starts a local optimize, or a remote one through optimizermt with the server and access
    /// token. It does not report solutions; Task_post_solve must be called afterwards to pass them
    /// to the model.
    /// </summary>
    protected internal void Task_solve(bool remote, string server, string accesstoken)
    {
      bool succ=false;
      Synched = false;
      
      try
      {
        evnerel.rescode trm = evnerel.rescode.ok;
        try
        {
          // Clears any earlier break request so that it cannot stop this solve.
          breaksolve.BreakFlag(false);
          if (remote)
          {
            task.optimizermt(server, accesstoken, out trm);
          }
          else
          {
            trm = task.optimize();
          }

          // The summary goes to the log stream only when a log writer is set.
          if (logwriter != null)
            task.solutionsummary(streamtype.log); 
          succ=true;
        }
        catch (evnerel.Error err)
        {
          // The finally block runs Clear_solutions before this OptimizeError leaves the method.
          throw new OptimizeError(err.ToString());
        }
        catch (evnerel.Warning)
        { 
          // OK
        }
      }
      finally
      {
        // After a caught Warning, succ is also false, so stored solutions are cleared even though
        // no exception escapes.
        if (!succ)
          Clear_solutions();
      }
    }

        /// <summary>
        /// Collects the sizes that Report_solution needs, clears the stored solutions and reports
        /// each defined solution in the order interior, basic, integer.
        /// </summary>
        protected internal void Task_post_solve()
        {
            int numcon = task.getnumcon();
            int numvar = task.getnumvar();
            int numcone = task.getnumcone();
            int numbarvar = task.getnumbarvar();
            int numbarelm = 0;
            for (int i = 0; i < numbarvar; ++i)
            {
                int dim = task.getdimbarvarj(i);
                // Counts the lower triangle of each dim by dim PSD variable: dim 3 gives 3*4/2 =
                // 6, so sizes 2 and 3 give 3+6 = 9 elements.
                numbarelm += (dim * (1 + dim)) >> 1;
            }

            long numacc = task.getnumacc();
            long numaccelm = task.getaccntot();

            bool hasbas = task.solutiondef(soltype.bas);
            bool hasitr = task.solutiondef(soltype.itr);
            bool hasitg = task.solutiondef(soltype.itg);

            // Clearing first means an earlier solve's solutions do not survive even when no
            // solution type is defined now.
            Clear_solutions();
            if (hasitr) Report_task_solution(soltype.itr,
                                  numvar,numcon,numbarelm,
                                  numacc,numaccelm);
            if (hasbas) Report_task_solution(soltype.bas,
                                  numvar,numcon,numbarelm,
                                  numacc,numaccelm);
            if (hasitg) Report_task_solution(soltype.itg,
                                  numvar,numcon,numbarelm,
                                  numacc,numaccelm);
        }

        protected internal int Task_barvardim(int index)
        {
            return task.getdimbarvarj(index);
        }

        protected internal int Task_numbarvar()
        {
            try { return task.getnumbarvar(); } catch(EvnerelException e) {throw new UnexpectedError(e.ToString());}
        }

        protected internal int Task_numcon()
        {
            try { return task.getnumcon(); } catch(EvnerelException e) {throw new UnexpectedError(e.ToString());}
        }
        protected internal int Task_numvar()
        {
            try { return task.getnumvar(); } catch(EvnerelException e) {throw new UnexpectedError(e.ToString());}
        }
        protected internal int Task_numacc()
        {
            // The library count is a long and is cast to int.
            return (int)task.getnumacc();
        }
        protected internal int Task_numdjc()
        {
            return (int)task.getnumdjc();
        }

        protected internal int Task_numafe()
        {
            return (int)task.getnumafe();
        }

        /// <summary>
        /// Flattens a jagged name array and skips null rows. dims lists the outer indices that have
        /// names, and ns holds their names joined together. For {null, {"a","b"}, {"c"}} the result
        /// is ({1,2}, {"a","b","c"}). A null input returns (null, null).
        /// </summary>
        static private (int[], string[]) convert_names(string[][] names)
        {
            int totlen = 0; 
            int cnt = 0;
            int[] dims = null;
            string[] ns = null;
            if (names != null)
            {
                int i;
                for (i = 0; i < names.Length; ++i)
                    if (names[i] != null)
                        totlen += names[i].Length;
                ns = new string[totlen];
                int p = 0; int q = 0;
                for (; p < names.Length; ++p)
                {
                    if (names[p] != null)
                    {
                        cnt += 1;
                        for (int j = 0; j < names[p].Length; ++j, ++q)
                            ns[q] = names[p][j];
                    }
                }
                dims = new int[cnt];
                int a = 0; int b = 0;
                for (; a < names.Length; ++a)
                    if (names[a] != null)
                    {
                        dims[b] = a;
                        b += 1;
                    }
            }
            return (dims,ns);
        }

        protected internal void Task_format_djc_names(long[] sub, string format, int[] dims, string[][] names)
        {
            // The outer indices and the flat names from convert_names become the last two
            // arguments; this method and the acc and barvar variants pass null where the var and
            // con variants pass sp.
            var (idxs, ns) = convert_names(names);
            try
            {
                task.generatedjcnames(sub, format, dims, null, idxs, ns);
            }
            catch (EvnerelException e)
            {
                throw new UnexpectedError(e.ToString());
            }
        }

        protected internal void Task_format_acc_names(long[] sub,string format,int[] dims,string[][] names)
        {
            var (idxs,ns) = convert_names(names);
            try 
            {
                task.generateaccnames(sub,format,dims,null,idxs,ns);
            }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }
        protected internal void Task_format_var_names(int[] subj, string format, int[] dims, long[] sp, string[][] names)
        {
            var (idxs, ns) = convert_names(names);
            try
            {
                task.generatevarnames(subj, format, dims, sp, idxs, ns);
            }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }
        protected internal void Task_format_barvar_names(int[] subj, string format, int[] dims, string[][] names)
        {
            var (idxs, ns) = convert_names(names);
            try
            {
                task.generatebarvarnames(subj, format, dims, null, idxs, ns);
            }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }
        protected internal void Task_format_con_names(int[] subj, string format, int[] dims, long[] sp, string[][] names)
        {
            var (idxs, ns) = convert_names(names);
            try
            {
                task.generateconnames(subj, format, dims, sp, idxs, ns);
            }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }


        protected internal void Task_con_name(int idx, string name)
        {
            try {task.putconname(idx, name); }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }

        protected internal void Task_var_name(int idx, string name)
        {
            try { task.putvarname(idx, name); }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }

        protected internal void Task_barvar_name(int idx, string name)
        {
            try { task.putbarvarname(idx, name); }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }
        protected internal void Task_cone_name(int idx, string name)
        {
            try { task.putconename(idx, name); }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }
        protected internal void Task_acc_name(long idx, string name)
        {
            try { task.putaccname(idx, name); }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }
        protected internal void Task_djc_name(long idx, string name)
        {
            try { task.putdjcname(idx, name); }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }

        /// <summary>
        /// Writes a dense vector over all variables like Task_putobjective, but assigns instead of
        /// adding, so a repeated index keeps its last value: subj {2,2} with cof {1,3} gives
        /// c[2]=3. The objective sense is not changed.
        /// </summary>
        protected internal void Task_putc(int[] sub, double[] cof, double cfix)
        {
            Synched = false;
            try
            {
                int numvar = task.getnumvar();
                int[] idxs = new int[numvar];
                double[] cs = new double[numvar];
                for (int i = 0; i < numvar; ++i) idxs[i] = i;
                for (int i = 0; i < sub.Length; ++i)
                {
                    cs[sub[i]] = cof[i];
                }
                task.putclist(idxs, cs);
                task.putcfix(cfix);
            }
            catch (EvnerelException e)
            {
                throw new UnexpectedError(e.ToString());
            }
        }
        /// <summary>
        /// Applies one bound key to every listed index; a null bound array becomes zeros of the
        /// right length, which the free-bound helpers rely on.
        /// </summary>
        private void task_putvarboundlist(int[] idxs, double[] bl, double[] bu, evnerel.boundkey bk)
        {
            Synched = false;
            int num = idxs.Length;
            if (bl == null) bl = new double[num];
            if (bu == null) bu = new double[num];
            evnerel.boundkey[] bkeys = new evnerel.boundkey[num];
            for (int i = 0; i < num; ++i) bkeys[i] = bk;
            try { task.putvarboundlist(idxs, bkeys, bl, bu); }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }
        /// <summary>
        /// Constraint version of task_putvarboundlist, with the same null-array rule.
        /// </summary>
        private void task_putconboundlist(int[] idxs, double[] bl, double[] bu, evnerel.boundkey bk)
        {
            Synched = false;
            int num = idxs.Length;
            if (bl == null) bl = new double[num];
            if (bu == null) bu = new double[num];
            evnerel.boundkey[] bkeys = new evnerel.boundkey[num];
            for (int i = 0; i < num; ++i) bkeys[i] = bk;
            try { task.putconboundlist(idxs, bkeys, bl, bu); }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }
        
        protected internal void Task_var_putboundlist_fr(int[] idxs)
        {
            task_putvarboundlist(idxs, null, null, evnerel.boundkey.fr);
        }
        /// <summary>
        /// fx, lo and up all pass rhs as both the lower and the upper bound array; the key decides
        /// which of the two the task uses.
        /// </summary>
        protected internal void Task_var_putboundlist_fx(int[] idxs, double[] rhs)
        {
            task_putvarboundlist(idxs, rhs, rhs, evnerel.boundkey.fx);
        }
        protected internal void Task_var_putboundlist_lo(int[] idxs, double[] rhs)
        {
            task_putvarboundlist(idxs, rhs, rhs, evnerel.boundkey.lo);
        }
        protected internal void Task_var_putboundlist_up(int[] idxs, double[] rhs)
        {
            task_putvarboundlist(idxs, rhs, rhs, evnerel.boundkey.up);
        }
        /// <summary>
        /// The only variable variant that takes separate lower and upper arrays.
        /// </summary>
        protected internal void Task_var_putboundlist_ra(int[] idxs, double[] lb, double[] ub)
        {
            task_putvarboundlist(idxs, lb, ub, evnerel.boundkey.ra);
        }
        protected internal void Task_con_putboundlist_fr(int[] idxs)
        {
            task_putconboundlist(idxs, null, null, evnerel.boundkey.fr);
        }
        protected internal void Task_con_putboundlist_fx(int[] idxs, double[] rhs)
        {
            task_putconboundlist(idxs, rhs, rhs, evnerel.boundkey.fx);
        }
        protected internal void Task_con_putboundlist_lo(int[] idxs, double[] rhs)
        {
            task_putconboundlist(idxs, rhs, rhs, evnerel.boundkey.lo);
        }
        protected internal void Task_con_putboundlist_up(int[] idxs, double[] rhs)
        {
            task_putconboundlist(idxs, rhs, rhs, evnerel.boundkey.up);
        }
        protected internal void Task_con_putboundlist_ra(int[] idxs, double[] lb, double[] ub)
        {
            task_putconboundlist(idxs, lb, ub, evnerel.boundkey.ra);
        }

        /// <summary>
        /// Returns the variable count before the append, which is the first new index: with 5
        /// variables, appending 3 returns 5, and the new variables are 5 to 7.
        /// </summary>
        protected internal int Task_append_var(int num)
        {
            try
            {
                int numvar = task.getnumvar();
                task.appendvars(num);
                return numvar;
            }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }                
        }

        /// <summary>
        /// Appends num PSD variables, all of dimension size, and returns the index of the first
        /// one.
        /// </summary>
        protected internal int Task_append_barvar(int size, int num)
        {
            try
            {
                int numbarvar = task.getnumbarvar();
                int[] sizes = new int[num];
                for (int i = 0; i < num; ++i) sizes[i] = size;
                task.appendbarvars(sizes);
                return numbarvar;
            }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }                
        }

        protected internal int Task_append_con(int num)
        {
            try
            {
                // As in Task_append_var, the count read before appending is the first new index.
                int numcon = task.getnumcon();
                task.appendcons(num);
                return numcon;
            } catch(EvnerelException e) {throw new UnexpectedError(e.ToString());}
        }

        /// <summary>
        /// Marks every listed variable as integer; Task_var_putcontlist below sets them back to
        /// continuous.
        /// </summary>
        protected internal void Task_var_putintlist(int[] idxs)
        {
            try
            {
                variabletype[] ts = new variabletype[idxs.Length];
                for (int i = 0; i < idxs.Length; ++i) ts[i] = evnerel.variabletype.type_int;
                task.putvartypelist(idxs, ts);
            } catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }

        protected internal void Task_var_putcontlist(int[] idxs)
        {
            try
            {
                variabletype[] ts = new variabletype[idxs.Length];
                for (int i = 0; i < idxs.Length; ++i) ts[i] = evnerel.variabletype.type_cont;
                task.putvartypelist(idxs, ts);
            } catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }
        /// <summary>
        /// Maps the fusion solution type to the task's type; any other value writes nothing.
        /// Synched is not cleared.
        /// </summary>
        protected internal void Task_putxx_slice(SolutionType which, int first, int last, double[] xx)
        {
            switch (which)
            {
                case evnerel.fusion.SolutionType.Interior:
                    task.putxxslice(soltype.itr,first,last,xx); break;
                case evnerel.fusion.SolutionType.Integer:
                    task.putxxslice(soltype.itg,first,last,xx); break;
                case evnerel.fusion.SolutionType.Basic:
                    task.putxxslice(soltype.bas,first,last,xx); break;
            }
        }
        /// <summary>
        /// Returns the first new AFE index, which is the count before the append.
        /// </summary>
        protected internal long Task_append_afes(long num)
        {
            try
            {
                long numafe = task.getnumafe();
                task.appendafes(num);
                return numafe;
            }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }

        /// <summary>
        /// Empties both the linear and the PSD parts of each listed AFE and sets its constant to
        /// zero; library errors are not wrapped.
        /// </summary>
        protected internal void Task_clearafelist(long[] idxs)
        {
            task.emptyafefrowlist(idxs);
            task.emptyafebarfrowlist(idxs);
            task.putafeglist(idxs, new double[idxs.Length]);
        }
        /// <summary>
        /// ptr gives offsets into subj and cof and is turned into a start and a count for each row:
        /// ptr {0,2,5} gives startidx {0,2} and cgn {2,3}. idxs and g need ptr.Length-1 entries.
        /// </summary>
        protected internal void Task_putafeflist(long[] idxs,
                                     int[] ptr,
                                     int[] subj,
                                     double[] cof, double[] g)
        {
            long[] startidx = new long[ptr.Length - 1];
            for (int i = 0; i < startidx.Length; ++i)
                startidx[i] = ptr[i];
            int[] cgn = new int[ptr.Length - 1];
            for (int i = 0; i < cgn.Length; ++i)
                cgn[i] = ptr[i + 1] - ptr[i];
            task.putafefrowlist(idxs, cgn, startidx, subj, cof);
            task.putafeglist(idxs, g);
        }
        /// <summary>
        /// Expands ptr so that each PSD entry knows its AFE row: idxs {4,9} with ptr {0,1,3} gives
        /// afeidx {4,9,9}. Each entry is one term with weight 1.0, and termidx[i]=i points it at
        /// symmatidx[i].
        /// </summary>
        protected internal void Task_putafebarfrowlist(int[] idxs,
                                           int[] ptr,
                                           int[] barsubj,
                                           long[] symmatidx)
        {
            int n = barsubj.Length;
            long[] afeidx = new long[n];
            for (int i = 0, k = 0; i < idxs.Length; ++i)
                for (int j = ptr[i]; j < ptr[i + 1]; ++j, ++k)
                    afeidx[k] = idxs[i];
            long[] numnz = new long[n];
            for (int i = 0; i < n; ++i) numnz[i] = 1L;
            long[] termidx = new long[n];
            for (int i = 0; i < n; ++i) termidx[i] = i;
            double[] val = new double[n];
            for (int i = 0; i < n; ++i) val[i] = 1.0;
            task.putafebarfentrylist(afeidx, barsubj, numnz, termidx, symmatidx, val);
        }
        protected internal void Task_putafefijlist(int[] idxs,
                                         int[] subj,
                                         double[] cof)
        {
            // Widens the int indices to the long type the task expects.
            long[] afeidx = new long[idxs.Length];
            for (int i = 0; i < idxs.Length; ++i) afeidx[i] = idxs[i];
            task.putafefentrylist(afeidx, subj, cof);
        }
        protected internal void Task_putafefglist(long[] idxs,
                                         double[] g)
        {
            task.putafeglist(idxs, g);
        }

        /// <summary>
        /// Appends numcone ACCs that all use domain domidx; afeidxs and g list their AFE indices
        /// and constants one ACC after another.
        /// </summary>
        protected internal void Task_append_accs(long domidx,
                                      int numcone,
                                      long[] afeidxs, double[] g)
        {
            long[] domidxs = new long[numcone];
            for (int i = 0; i < numcone; ++i) domidxs[i] = domidx;
            task.appendaccs(domidxs, afeidxs, g);
        }

        protected internal void Task_putacclist(long[] accidxs,
                                    long[] domidxs,
                                    long[] afeidxs, double[] g)
        {
            task.putacclist(accidxs, domidxs, afeidxs, g);
        }

        protected internal long Task_append_domain_quad(int conesize)
        {
            return task.appendquadraticconedomain(conesize);
        }
        protected internal long Task_append_domain_rquad(int conesize)
        {
            return task.appendrquadraticconedomain(conesize);
        }
        protected internal long Task_append_domain_pexp()
        {
            return task.appendprimalexpconedomain();
        }
        protected internal long Task_append_domain_dexp()
        {
            return task.appenddualexpconedomain();
        }
        protected internal long Task_append_domain_ppow(int conesize, double[] alpha)
        {
            return task.appendprimalpowerconedomain(conesize, alpha);
        }
        protected internal long[] Task_append_domain_ppow_seq(int conesize, int nleftcommon, double[] alpha)
        {
            // Integer division: alpha of length 6 with nleftcommon 2 gives 3 domains, each of size
            // conesize with 2 shared left variables. An nleftcommon of 0 throws
            // DivideByZeroException.
            int num = alpha.Length / nleftcommon;
            long[] conesizes = new long[num];
            for (int i = 0; i < num; ++i) conesizes[i] = conesize;
            long[] nleftcommons = new long[num];
            for (int i = 0; i < num; ++i) nleftcommons[i] = nleftcommon;
            return task.appendprimalpowerconedomainseq(conesizes, nleftcommons, alpha);
        }

        protected internal long Task_append_domain_dpow(int conesize, double[] alpha)
        {
            return task.appenddualpowerconedomain(conesize,alpha);
        }
        protected internal long[] Task_append_domain_dpow_seq(int conesize, int nleftcommon, double[] alpha)
        {
            // Same sizing as Task_append_domain_ppow_seq, for the dual power cone.
            int num = alpha.Length / nleftcommon;
            long[] conesizes = new long[num];
            for (int i = 0; i < num; ++i) conesizes[i] = conesize;
            long[] nleftcommons = new long[num];
            for (int i = 0; i < num; ++i) nleftcommons[i] = nleftcommon;
            return task.appenddualpowerconedomainseq(conesizes, nleftcommons, alpha);
        }

        protected internal long Task_append_domain_pgeomean(int conesize)
        {
            return task.appendprimalgeomeanconedomain(conesize);
        }
        protected internal long Task_append_domain_dgeomean(int conesize)
        {
            return task.appenddualgeomeanconedomain(conesize);
        }
        protected internal long Task_append_domain_rpos(int conesize)
        {
            return task.appendrplusdomain(conesize);
        }
        protected internal long Task_append_domain_rneg(int conesize)
        {
            return task.appendrminusdomain(conesize);
        }
        protected internal long Task_append_domain_r(int conesize)
        {
            return task.appendrdomain(conesize);
        }
        protected internal long Task_append_domain_rzero(int conesize)
        {
            return task.appendrzerodomain(conesize);
        }
        protected internal long Task_append_domain_svec_psd(int conesize)
        {
            return task.appendsvecpsdconedomain(conesize);
        }
        protected internal long Task_append_domain_empty()
        {
            // An empty domain is appended as a real domain of dimension 0.
            return task.appendrdomain(0);
        }
        protected internal long Task_append_djc(long num)
        {
            try
            {
                // Returns the first new disjunctive constraint index, which is the count before
                // the append.
                long numdjc = task.getnumdjc();
                task.appenddjcs(num);
                return numdjc;
            }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }

        protected internal void Task_putdjcslice(long first,
                                     long last,
                                     long[] numterm,
                                     long[] termsizes,
                                     long[] domidxlist,
                                     long[] afeidxlist,
                                     double[] b)
        {
            try
            {
                // The caller's parameters are reordered to the library's order: domains, AFEs, b,
                // term sizes, then the number of terms.
                task.putdjcslice(
                    first,last,
                    domidxlist,afeidxlist,b,termsizes,numterm);
            }
            catch (EvnerelException e) { throw new UnexpectedError(e.ToString()); }
        }

        
        /* Model management functions */
        public virtual void Dispose()
        {
            // Setting the field to null before disposing makes a second call do nothing;
            // env_counter goes down once per released task, and the shared environment itself is
            // not disposed here.
            if (task != null)
            {
                Task t = task;
                task = null;
                env_counter--;
                t.Dispose();
            }
        }
    }
}
