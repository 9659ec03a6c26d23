using System;

namespace evnerel.fusion {

  /// <summary>
  /// Progress callback whose return value tells the solver whether to stop. It returns 1 once
  /// BreakFlag(true) has been set and 0 otherwise; the callback code is ignored.
  /// </summary>
  internal class BreakCallback : Progress {
    private bool breaksolve;
    public BreakCallback() {}
    /// <summary>
    /// The flag stays set until BreakFlag(false) is called, so every callback after it keeps
    /// returning 1.
    /// </summary>
    public void BreakFlag(bool f) { breaksolve = f; }
    public override int progressCB(callbackcode caller)
    {
      if (!breaksolve) return 0;
      return 1;
    }
  }
}
