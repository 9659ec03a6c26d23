/*
 * Two members, lo at 0 and up at 1, so lo is the default.
 */
namespace evnerel
{
  public enum mark
  {
    lo = 0,
    up = 1
  }
}
