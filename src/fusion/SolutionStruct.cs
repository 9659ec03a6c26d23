/*
 * Holds one solution: value and bound arrays for variables, constraints, the Barx/Bars pair and
 * the Accx/Accy/Accptr group, plus objective values and statuses. Each group has a logical count
 * (the Sol_num fields) that may be smaller than its arrays, which then act as spare capacity. The
 * constructor sizes the arrays to the counts. The copy constructor and Clone pass every non-null
 * array through Tools.Arraycopy. Resize changes the counts, growing arrays and zeroing newly
 * exposed slots, and the acceptability checks compare the statuses with a requested level.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
public class SolutionStruct
{
  public double[] Accy;
  public double[] Accx;
  /// <summary>
  /// Accptr has one more slot than the acc count, so its capacity is Accptr.Length - 1.
  /// </summary>
  public int[] Accptr;
  public double[] Yx, Sux, Slx, Bars, Barx, Y, Suc, Slc, Xx, Xc;
  public double Dobj, Pobj;
  public ProblemStatus Probstatus;
  public SolutionStatus Dstatus;
  public SolutionStatus Pstatus;

  /// <summary>
  /// Logical counts; after Resize the matching arrays may be longer.
  /// </summary>
  public int Sol_numbarvar;
  public int Sol_numaccelm;
  public int Sol_numacc;
  public int Sol_numvar;
  public int Sol_numcon;


  public SolutionStruct(int numvar, int numcon, int numbarvar, int numacc, int numaccelm)
  {
    Pobj = 0;
    Dobj = 0;
    Pstatus = SolutionStatus.Unknown;
    Dstatus = SolutionStatus.Unknown;
    Probstatus = ProblemStatus.Unknown;

    Sol_numvar = numvar;
    Sol_numcon = numcon;
    Sol_numbarvar = numbarvar;
    Sol_numacc = numacc;
    Sol_numaccelm = numaccelm;

    Slx = null;
    Sux = null;
    Xx = null;
    Yx = null;
    Slc = null;
    Suc = null;
    Y = null;
    Xc = null;
    Barx = null;
    Bars = null;
    Accx = null;
    Accy = null;
    Accptr = null;

    // A count of zero leaves the matching arrays null; Resize allocates them when needed.
    if (numvar > 0)
    {
      Slx = new double[numvar];
      Sux = new double[numvar];
      Xx = new double[numvar];
      Yx = new double[numvar];
    }
    if (numbarvar > 0)
    {
      Barx = new double[numbarvar];
      Bars = new double[numbarvar];
    }
    if (numcon > 0)
    {
      Slc = new double[numcon];
      Suc = new double[numcon];
      Y = new double[numcon];
      Xc = new double[numcon];
    }

    // Accx and Accy get numaccelm slots and Accptr numacc + 1, but only when numacc is positive.
    if (numacc > 0)
    {
      Accx = new double[numaccelm];
      Accy = new double[numaccelm];
      Accptr = new int[numacc + 1];
    }
  }

  /// <summary>
  /// Copies counts, statuses and objectives, and passes each non-null array through
  /// Tools.Arraycopy. Null arrays stay null, so a struct built with zero counts keeps its nulls.
  /// </summary>
  public SolutionStruct(SolutionStruct that)
  {
    Sol_numcon = that.Sol_numcon;
    Sol_numvar = that.Sol_numvar;
    Sol_numbarvar = that.Sol_numbarvar;
    Sol_numacc = that.Sol_numacc;
    Sol_numaccelm = that.Sol_numaccelm;

    Pstatus = that.Pstatus;
    Dstatus = that.Dstatus;
    Probstatus = that.Probstatus;


    Pobj = that.Pobj;
    Dobj = that.Dobj;

    Xc = that.Xc != null ? Tools.Arraycopy(that.Xc) : null;
    Xx = that.Xx != null ? Tools.Arraycopy(that.Xx) : null;
    Yx = that.Yx != null ? Tools.Arraycopy(that.Yx) : null;

    Slc = that.Slc != null ? Tools.Arraycopy(that.Slc) : null;
    Suc = that.Suc != null ? Tools.Arraycopy(that.Suc) : null;

    Y = that.Y != null ? Tools.Arraycopy(that.Y) : null;
    Barx = that.Barx != null ? Tools.Arraycopy(that.Barx) : null;
    Bars = that.Bars != null ? Tools.Arraycopy(that.Bars) : null;
    Slx = that.Slx != null ? Tools.Arraycopy(that.Slx) : null;
    Sux = that.Sux != null ? Tools.Arraycopy(that.Sux) : null;


    Accptr = that.Accptr != null ? Tools.Arraycopy(that.Accptr) : null;
    Accx = that.Accx != null ? Tools.Arraycopy(that.Accx) : null;
    Accy = that.Accy != null ? Tools.Arraycopy(that.Accy) : null;
  }

  public virtual SolutionStruct Clone()
  {
    return new SolutionStruct(this);
  }

  /// <summary>
  /// Sets the logical counts and reuses existing capacity where possible. Null groups are first
  /// replaced by empty arrays, so a struct built with zero counts can grow here.
  /// </summary>
  public virtual void Resize(int numvar, int numcon, int numbarvar, int numacc, int numaccelm)
  {
    #region acc
    if (Accptr == null) Accptr = new int[1];
    if (Accx == null) { Accx = new double[0]; Accy = new double[0]; }
    // A count of zero or less empties the acc group but keeps its capacity.
    if (numacc <= 0)
    {
      Sol_numacc = 0;
    }
    else if (numacc <= Accptr.Length - 1)
    {
      Sol_numacc = numacc;
    }
    else
    {
      // Growth takes the larger of double the capacity and numacc, and the new Accptr slots start
      // at zero.
      int newsize = (Accptr.Length - 1) * 2; if (newsize < numacc) newsize = numacc;
      int[] tmpaccptr = new int[newsize + 1];
      Tools.Arraycopy(Accptr, 0, tmpaccptr, 0, Accptr.Length);
      Accptr = tmpaccptr;
      Sol_numacc = numacc;
    }
    #endregion

    #region accelm
    if (numaccelm <= 0)
    {
      Sol_numaccelm = 0;
    }
    else if (numaccelm <= Accx.Length)
    {
      // Slots between the old and new count may hold stale values from earlier use, so they are
      // zeroed. When shrinking, the loop does nothing.
      for (int i = Sol_numaccelm; i < numaccelm; ++i) { Accx[i] = 0; Accy[i] = 0; }
      Sol_numaccelm = numaccelm;
    }
    else
    {
      int newsize = Accx.Length * 2; if (newsize < numaccelm) newsize = numaccelm;
      double[] tmpx = new double[newsize];
      double[] tmpy = new double[newsize];
      Tools.Arraycopy(Accx, 0, tmpx, 0, Accx.Length);
      Tools.Arraycopy(Accy, 0, tmpy, 0, Accy.Length);
      Accx = tmpx;
      Accy = tmpy;
      for (int i = Sol_numaccelm; i < numaccelm; ++i) { Accx[i] = 0; Accy[i] = 0; }
      Sol_numaccelm = numaccelm;
    }
    #endregion

    #region barvar
    if (Barx == null) { Barx = new double[0]; Bars = new double[0]; }
    // A negative count leaves this group unchanged, unlike the acc counts, which clamp to zero.
    if (numbarvar >= 0)
    {
      // Growth happens only when the new count exceeds the capacity. A larger count that still
      // fits updates Sol_numbarvar and zeroes the slots it adds.
      if (numbarvar <= Sol_numbarvar)
      {
        Sol_numbarvar = numbarvar;
      }
      else if (numbarvar <= Barx.Length)
      {
        for (int i = Sol_numbarvar; i < numbarvar; ++i) { Barx[i] = 0; Bars[i] = 0; }
        Sol_numbarvar = numbarvar;
      }
      else
      {
        int newsize;
        // New capacity is the larger of twice the current count and numbarvar + 100. Example:
        // count 10 growing to 50 gives 150, and count 300 growing to 350 gives 600.
        if (Sol_numbarvar * 2 > numbarvar + 100)
          newsize = Sol_numbarvar * 2;
        else
          newsize = numbarvar + 100;

        Barx = CommonTools.Resize(Barx, newsize);
        Bars = CommonTools.Resize(Bars, newsize);
        for (int i = Sol_numbarvar; i < numbarvar; ++i) { Barx[i] = 0; Bars[i] = 0; }
        // The logical count is set to numbarvar, not to the new capacity.
        Sol_numbarvar = numbarvar;
      }
    }
    #endregion

    #region vars
    // Only Xx is tested, and all four variable arrays are replaced together.
    if (Xx == null) { Slx = new double[0]; Sux = new double[0]; Xx = new double[0]; Yx = new double[0]; }
    if (numvar >= 0)
    {
      // Shrinking only lowers the count; data beyond it stays in the arrays.
      if (numvar <= Sol_numvar)
      {
        Sol_numvar = numvar;
      }
      else if (numvar <= Xx.Length)
      {
        for (int i = Sol_numvar, I = numvar; i < I; ++i)
        {
          Slx[i] = 0; Sux[i] = 0;
          Xx[i] = 0; Yx[i] = 0;
        }
        Sol_numvar = numvar;
      }
      else
      {
        // Same growth rule as Barx; each array is copied into a larger, zero-filled one.
        int newsize;
        if (Sol_numvar * 2 > numvar + 100)
          newsize = Sol_numvar * 2;
        else
          newsize = numvar + 100;

        double[] tmpslx = new double[newsize];
        Tools.Arraycopy(Slx, 0, tmpslx, 0, Slx.Length);
        Slx = tmpslx;
        double[] tmpsux = new double[newsize];
        Tools.Arraycopy(Sux, 0, tmpsux, 0, Sux.Length);
        Sux = tmpsux;
        double[] tmpx = new double[newsize];
        Tools.Arraycopy(Xx, 0, tmpx, 0, Xx.Length);
        Xx = tmpx;
        double[] tmpy = new double[newsize];
        Tools.Arraycopy(Yx, 0, tmpy, 0, Yx.Length);
        Yx = tmpy;
        for (int i = Sol_numvar; i < numvar; ++i)
        {
          Slx[i] = 0; Sux[i] = 0;
          Xx[i] = 0; Yx[i] = 0;
        }
        Sol_numvar = numvar;
      }
    }
    #endregion

    #region cons
    // Constraint arrays follow the same null, shrink, reuse and growth rules as the variable
    // arrays.
    if (Xc == null) { Slc = new double[0]; Suc = new double[0]; Xc = new double[0]; Y = new double[0]; }
    if (numcon >= 0)
    {
      if (numcon <= Sol_numcon)
      {
        Sol_numcon = numcon;
      }
      else if (numcon <= Xc.Length)
      {
        for (int i = Sol_numcon, I = numcon; i < I; ++i)
        {
          Slc[i] = 0; Suc[i] = 0;
          Xc[i] = 0; Y[i] = 0;
        }
        Sol_numcon = numcon;
      }
      else
      {
        int newsize;
        if (Sol_numcon * 2 > numcon + 100)
          newsize = Sol_numcon * 2;
        else
          newsize = numcon + 100;

        double[] tmpslc = new double[newsize];
        Tools.Arraycopy(Slc, 0, tmpslc, 0, Slc.Length);
        Slc = tmpslc;
        double[] tmpsuc = new double[newsize];
        Tools.Arraycopy(Suc, 0, tmpsuc, 0, Suc.Length);
        Suc = tmpsuc;
        double[] tmpx = new double[newsize];
        Tools.Arraycopy(Xc, 0, tmpx, 0, Xc.Length);
        Xc = tmpx;
        double[] tmpy = new double[newsize];
        Tools.Arraycopy(Y, 0, tmpy, 0, Y.Length);
        Y = tmpy;
        for (int i = Sol_numcon, I = numcon; i < I; ++i)
        {
          Slc[i] = 0; Suc[i] = 0;
          Xc[i] = 0; Y[i] = 0;
        }
        Sol_numcon = numcon;
      }
    }
    #endregion

  }


  public virtual bool IsDualAcceptable(AccSolutionStatus acceptable_sol)
  { return IsAcceptable(Dstatus, acceptable_sol); }
  public virtual bool IsPrimalAcceptable(AccSolutionStatus acceptable_sol)
  { return IsAcceptable(Pstatus, acceptable_sol); }

  private bool IsAcceptable(SolutionStatus stat, AccSolutionStatus accstat)
  {
    // Acceptance levels nest: Anything accepts every status, and Feasible also accepts Optimal.
    // Optimal and Certificate need an exact match, and any other level returns false.
    if (accstat == AccSolutionStatus.Anything)
      return true;

    if (accstat == AccSolutionStatus.Optimal)
      return stat == SolutionStatus.Optimal;

    if (accstat == AccSolutionStatus.Feasible)
      return stat == SolutionStatus.Optimal || stat == SolutionStatus.Feasible;

    return accstat == AccSolutionStatus.Certificate && stat == SolutionStatus.Certificate;
  }
}
}
