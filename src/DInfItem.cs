/*
 * Names 132 members numbered 0 through 131, each one above the member before it, listed in name
 * order. The enum holds only names and numbers. Any conversion between a member and an int depends
 * on these exact values, so a member's name and number must stay paired. Names fall into runs by
 * shared prefixes such as bi_, intpnt_, mio_, sim_, sol_bas_, sol_itg_, sol_itr_, undualize_bi_
 * and unfold_bi_.
 */
namespace evnerel
{
  /// <summary>
  /// Every member has an explicit value. Inserting a name mid-list, say between bi_time (7) and
  /// concurrent_time (8), would mean shifting every later number by one to keep the run unbroken.
  /// That changes what each integer from 8 upward maps to. Appending after write_data_time as 132
  /// leaves all existing numbers untouched.
  /// </summary>
  public enum dinfitem
  {
    /// <summary>
    /// Holding 0, this member is what default(dinfitem) and any unassigned field of this type read
    /// as.
    /// </summary>
    ana_pro_scalarized_constraint_matrix_density = 0,
    bi_clean_time = 1,
    bi_dual_time = 2,
    bi_optimizer_128bit_time = 3,
    bi_optimizer_64bit_time = 4,
    bi_optimizer_time = 5,
    bi_primal_time = 6,
    bi_time = 7,
    concurrent_time = 8,
    fixing_max_perturbation = 9,
    fixing_total_perturbation = 10,
    folding_factor = 11,
    folding_time = 12,
    intpnt_dual_feas = 13,
    intpnt_dual_obj = 14,
    intpnt_factor_num_flops = 15,
    intpnt_opt_status = 16,
    intpnt_order_time = 17,
    intpnt_primal_feas = 18,
    intpnt_primal_obj = 19,
    intpnt_setup_time = 20,
    intpnt_time = 21,
    mio_clique_selection_time = 22,
    mio_clique_separation_time = 23,
    mio_cmir_selection_time = 24,
    mio_cmir_separation_time = 25,
    mio_construct_solution_obj = 26,
    mio_dual_bound_after_presolve = 27,
    mio_gmi_selection_time = 28,
    mio_gmi_separation_time = 29,
    mio_implied_bound_selection_time = 30,
    mio_implied_bound_separation_time = 31,
    mio_initial_feasible_solution_obj = 32,
    mio_knapsack_cover_selection_time = 33,
    mio_knapsack_cover_separation_time = 34,
    mio_lipro_selection_time = 35,
    mio_lipro_separation_time = 36,
    mio_obj_abs_gap = 37,
    mio_obj_bound = 38,
    mio_obj_int = 39,
    mio_obj_rel_gap = 40,
    mio_probing_time = 41,
    mio_root_cut_selection_time = 42,
    mio_root_cut_separation_time = 43,
    mio_root_optimizer_time = 44,
    mio_root_presolve_time = 45,
    mio_root_time = 46,
    mio_symmetry_detection_time = 47,
    mio_symmetry_factor = 48,
    mio_time = 49,
    mio_user_obj_cut = 50,
    optimizer_ticks = 51,
    optimizer_time = 52,
    presolve_eli_time = 53,
    presolve_lindep_time = 54,
    presolve_time = 55,
    presolve_total_primal_perturbation = 56,
    primal_repair_penalty_obj = 57,
    qcqo_reformulate_max_perturbation = 58,
    qcqo_reformulate_time = 59,
    qcqo_reformulate_worst_cholesky_column_scaling = 60,
    qcqo_reformulate_worst_cholesky_diag_scaling = 61,
    read_data_time = 62,
    /// <summary>
    /// The sol_bas_, sol_itg_ and sol_itr_ runs occupy 69–82, 83–93 and 94–115. Only the sol_bas_
    /// and sol_itr_ runs contain dual_obj and dviol entries.
    /// </summary>
    remote_time = 63,
    sim_dual_time = 64,
    sim_feas = 65,
    sim_obj = 66,
    sim_primal_time = 67,
    sim_time = 68,
    sol_bas_dual_obj = 69,
    sol_bas_dviolcon = 70,
    sol_bas_dviolvar = 71,
    sol_bas_nrm_barx = 72,
    sol_bas_nrm_slc = 73,
    sol_bas_nrm_slx = 74,
    sol_bas_nrm_suc = 75,
    sol_bas_nrm_sux = 76,
    sol_bas_nrm_xc = 77,
    sol_bas_nrm_xx = 78,
    sol_bas_nrm_y = 79,
    sol_bas_primal_obj = 80,
    sol_bas_pviolcon = 81,
    sol_bas_pviolvar = 82,
    sol_itg_nrm_barx = 83,
    sol_itg_nrm_xc = 84,
    sol_itg_nrm_xx = 85,
    sol_itg_primal_obj = 86,
    sol_itg_pviolacc = 87,
    sol_itg_pviolbarvar = 88,
    sol_itg_pviolcon = 89,
    sol_itg_pviolcones = 90,
    sol_itg_pvioldjc = 91,
    sol_itg_pviolitg = 92,
    sol_itg_pviolvar = 93,
    sol_itr_dual_obj = 94,
    sol_itr_dviolacc = 95,
    sol_itr_dviolbarvar = 96,
    sol_itr_dviolcon = 97,
    sol_itr_dviolcones = 98,
    sol_itr_dviolvar = 99,
    sol_itr_nrm_bars = 100,
    sol_itr_nrm_barx = 101,
    sol_itr_nrm_slc = 102,
    sol_itr_nrm_slx = 103,
    sol_itr_nrm_snx = 104,
    sol_itr_nrm_suc = 105,
    sol_itr_nrm_sux = 106,
    sol_itr_nrm_xc = 107,
    sol_itr_nrm_xx = 108,
    sol_itr_nrm_y = 109,
    sol_itr_primal_obj = 110,
    sol_itr_pviolacc = 111,
    sol_itr_pviolbarvar = 112,
    sol_itr_pviolcon = 113,
    sol_itr_pviolcones = 114,
    sol_itr_pviolvar = 115,
    to_conic_time = 116,
    undualize_bi_dual_time = 117,
    undualize_bi_initialize_time = 118,
    undualize_bi_optimizer_128bit_time = 119,
    undualize_bi_optimizer_64bit_time = 120,
    undualize_bi_optimizer_time = 121,
    undualize_bi_primal_time = 122,
    undualize_bi_time = 123,
    unfold_bi_dual_time = 124,
    unfold_bi_initialize_time = 125,
    unfold_bi_optimizer_128bit_time = 126,
    unfold_bi_optimizer_64bit_time = 127,
    unfold_bi_optimizer_time = 128,
    unfold_bi_primal_time = 129,
    unfold_bi_time = 130,
    /// <summary>
    /// This is the last member, so named values span 0 to 131. Casting an int outside that range
    /// still compiles and yields a value with no name, which ToString prints as a number.
    /// </summary>
    write_data_time = 131
  }
}
