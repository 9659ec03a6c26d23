/*
 * Numbers thirteen members from 0 to 12 in an unbroken run, and r, at 0, is the default value of
 * the type.
 */
namespace evnerel
{
  public enum domaintype
  {
    r = 0,
    rzero = 1,
    rplus = 2,
    rminus = 3,
    quadratic_cone = 4,
    rquadratic_cone = 5,
    primal_exp_cone = 6,
    dual_exp_cone = 7,
    primal_power_cone = 8,
    dual_power_cone = 9,
    primal_geo_mean_cone = 10,
    dual_geo_mean_cone = 11,
    svec_psd_cone = 12
  }
}
