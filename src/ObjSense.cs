/*
 * Two members, minimize at 0 and maximize at 1, so an unassigned objsense reads as minimize.
 */
namespace evnerel
{
  public enum objsense
  {
    minimize = 0,
    maximize = 1
  }
}
