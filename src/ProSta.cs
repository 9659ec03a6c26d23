/*
 * Nine members numbered 0 to 8 in an unbroken run; unknown holds 0, so an unassigned prosta reads
 * as unknown.
 */
namespace evnerel
{
  public enum prosta
  {
    unknown = 0,
    prim_and_dual_feas = 1,
    prim_feas = 2,
    dual_feas = 3,
    prim_infeas = 4,
    dual_infeas = 5,
    prim_and_dual_infeas = 6,
    ill_posed = 7,
    prim_infeas_or_unbounded = 8
  }
}
