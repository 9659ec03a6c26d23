/*
 * Five members numbered 0 to 4, with lo as the default. This lo belongs to a different type from
 * mark.lo, so the two cannot be compared without casts.
 */
namespace evnerel
{
  public enum problemtype
  {
    lo = 0,
    qo = 1,
    qcqo = 2,
    conic = 3,
    mixed = 4
  }
}
