/*
 * Four members numbered 0 to 3, with none as the default. The value 3 of primal_dual equals 1 | 2,
 * though the enum carries no Flags attribute.
 */
namespace evnerel
{
  public enum intpnthotstart
  {
    none = 0,
    primal = 1,
    dual = 2,
    primal_dual = 3
  }
}
