/*
 * Three members numbered 0 to 2. dou_type and int_type are 0 and 1 here but 1 and 2 in
 * parametertype, so raw numbers do not carry across the two types.
 */
namespace evnerel
{
  public enum inftype
  {
    dou_type = 0,
    int_type = 1,
    lint_type = 2
  }
}
