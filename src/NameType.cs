/*
 * Three members, gen, mps and lp, numbered 0 to 2, with gen as the default.
 */
namespace evnerel
{
  public enum nametype
  {
    gen = 0,
    mps = 1,
    lp = 2
  }
}
