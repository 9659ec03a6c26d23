/*
 * Names 68 members numbered 0 through 67 in an unbroken run sorted by name. It carries no
 * behavior, only names and numbers. Most names share prefixes such as data_, intpnt_, mio_,
 * presolve_ and sim_, and many contain tol.
 */
namespace evnerel
{
  public enum dparam
  {
    /// <summary>
    /// Holding 0, this member is what default(dparam) reads as, not an empty or invalid marker.
    /// </summary>
    ana_sol_infeas_tol = 0,
    basis_rel_tol_s = 1,
    basis_tol_s = 2,
    basis_tol_x = 3,
    data_sym_mat_tol = 4,
    data_sym_mat_tol_huge = 5,
    data_sym_mat_tol_large = 6,
    data_tol_aij_huge = 7,
    data_tol_aij_large = 8,
    data_tol_bound_inf = 9,
    data_tol_bound_wrn = 10,
    data_tol_c_huge = 11,
    data_tol_cj_large = 12,
    data_tol_qij = 13,
    data_tol_x = 14,
    folding_tol_eq = 15,
    heartbeat_sim_freq_ticks = 16,
    intpnt_co_tol_dfeas = 17,
    intpnt_co_tol_infeas = 18,
    intpnt_co_tol_mu_red = 19,
    intpnt_co_tol_near_rel = 20,
    intpnt_co_tol_pfeas = 21,
    intpnt_co_tol_rel_gap = 22,
    intpnt_qo_tol_dfeas = 23,
    intpnt_qo_tol_infeas = 24,
    intpnt_qo_tol_mu_red = 25,
    intpnt_qo_tol_near_rel = 26,
    intpnt_qo_tol_pfeas = 27,
    intpnt_qo_tol_rel_gap = 28,
    intpnt_tol_dfeas = 29,
    intpnt_tol_dsafe = 30,
    intpnt_tol_infeas = 31,
    intpnt_tol_mu_red = 32,
    intpnt_tol_near_rel = 33,
    intpnt_tol_path = 34,
    intpnt_tol_pfeas = 35,
    intpnt_tol_psafe = 36,
    intpnt_tol_rel_gap = 37,
    intpnt_tol_rel_step = 38,
    intpnt_tol_step_size = 39,
    log_sim_freq_ticks = 40,
    lower_obj_cut = 41,
    lower_obj_cut_finite_trh = 42,
    mio_clique_table_size_factor = 43,
    mio_djc_max_bigm = 44,
    mio_max_time = 45,
    mio_rel_gap_const = 46,
    mio_tol_abs_gap = 47,
    mio_tol_abs_relax_int = 48,
    mio_tol_feas = 49,
    mio_tol_rel_dual_bound_improvement = 50,
    mio_tol_rel_gap = 51,
    optimizer_max_ticks = 52,
    optimizer_max_time = 53,
    presolve_tol_abs_lindep = 54,
    presolve_tol_dual_infeas_perturbation = 55,
    presolve_tol_primal_infeas_perturbation = 56,
    presolve_tol_rel_lindep = 57,
    presolve_tol_s = 58,
    presolve_tol_x = 59,
    qcqo_reformulate_rel_drop_tol = 60,
    semidefinite_tol_approx = 61,
    sim_lu_tol_rel_piv = 62,
    sim_precision_scaling_extended = 63,
    sim_precision_scaling_normal = 64,
    simplex_abs_tol_piv = 65,
    upper_obj_cut = 66,
    /// <summary>
    /// This is the last member, at 67. New names appended after it keep every existing number.
    /// Inserting elsewhere would shift later values and change what any integer cast to this type
    /// selects.
    /// </summary>
    upper_obj_cut_finite_trh = 67
  }
}
