/*
 * Four members numbered 0 to 3. invalid_type takes 0 and is the default, which puts dou_type and
 * int_type one above their inftype numbers.
 */
namespace evnerel
{
  public enum parametertype
  {
    invalid_type = 0,
    dou_type = 1,
    int_type = 2,
    str_type = 3
  }
}
