namespace evnerel
{
  /// <summary>
  /// Chooses whether the XML writer emits one object per row or per column.
  /// </summary>
  public enum xmlwriteroutputtype
  {
    /// <summary>
    /// Writes the XML file with rows as individual objects. Produces larger but more readable files.
    /// </summary>
    row = 0,

    /// <summary>
    /// Writes the XML file with columns as individual objects. Produces smaller but less readable files.
    /// </summary>
    col = 1
  }
}
