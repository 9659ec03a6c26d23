/*
 * Three members numbered 0 to 2, with var as the default.
 */
namespace evnerel
{
  public enum problemitem
  {
    /// <summary>
    /// The @ makes var a verbatim identifier, so the member's name is plain var.
    /// </summary>
    @var = 0,
    con = 1,
    cone = 2
  }
}
