/*
 * Two members, pts at 0 and pton at 1; pts is the default value.
 */
namespace evnerel
{
  public enum feature
  {
    pts = 0,
    pton = 1
  }
}
