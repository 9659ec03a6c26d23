namespace evnerel
{
  /// <summary>
  /// Specifies the scope of the purification optimization.
  /// </summary>
  public enum purify
  {
    /// <summary>
    /// Do not purify the solution.
    /// </summary>
    none = 0,
    /// <summary>
    /// Purify the primal variable.
    /// </summary>
    primal = 1,
    /// <summary>
    /// Purify the dual variable.
    /// </summary>
    dual = 2,
    /// <summary>
    /// Purify the primal and dual variables.
    /// </summary>
    primal_dual = 3,
    /// <summary>
    /// Automatic selection.
    /// </summary>
    auto = 4
  }
}
