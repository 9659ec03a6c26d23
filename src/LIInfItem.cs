/*
 * Names 28 members numbered 0 through 27 in an unbroken run sorted by name.
 * ana_pro_scalarized_constraint_matrix_num_columns is the default, and changing any number alters
 * what a cast integer selects.
 */
namespace evnerel
{
  public enum liinfitem
  {
    ana_pro_scalarized_constraint_matrix_num_columns = 0,
    ana_pro_scalarized_constraint_matrix_num_nz = 1,
    ana_pro_scalarized_constraint_matrix_num_rows = 2,
    bi_clean_iter = 3,
    bi_dual_iter = 4,
    bi_primal_iter = 5,
    intpnt_factor_num_nz = 6,
    mio_anz = 7,
    mio_final_anz = 8,
    mio_intpnt_iter = 9,
    mio_num_dual_illposed_cer = 10,
    mio_num_prim_illposed_cer = 11,
    mio_presolved_anz = 12,
    mio_simplex_iter = 13,
    rd_numacc = 14,
    rd_numanz = 15,
    rd_numdjc = 16,
    rd_numqnz = 17,
    simplex_iter = 18,
    undualize_bi_dual_iter = 19,
    undualize_bi_optimize_64bit_iter = 20,
    undualize_bi_optimizer_128bit_iter = 21,
    undualize_bi_primal_iter = 22,
    unfold_bi_dual_iter = 23,
    unfold_bi_optimizer_128bit_iter = 24,
    unfold_bi_optimizer_64bit_iter = 25,
    unfold_bi_optimizer_iter = 26,
    /// <summary>
    /// This is the last member, at 27. Names appended after it leave every earlier value unchanged.
    /// </summary>
    unfold_bi_primal_iter = 27
  }
}
