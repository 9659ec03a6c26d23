/*
 * Maps camelCase information-item names onto members of three enum types: evnerel.dinfitem,
 * evnerel.iinfitem and evnerel.liinfitem. Each enum type has a string array and a symbol array
 * that run in parallel, so the name at position k belongs with the enum member at position k of
 * the matching symbol array. Each lookup method binary-searches its name array with ordinal
 * comparison. On a hit it reads the symbol array at the same index. On a miss it hands back the
 * first symbol together with false, and only the returned bool tells the caller whether the name
 * was found.
 */
using System;

/// <summary>
/// Declared outside namespace evnerel, so every enum reference below carries the namespace prefix.
/// All members are static and the class keeps no per-instance state, so callers use it without
/// creating an instance.
/// </summary>
internal class SolverInfo
{
    /// <summary>
    /// Lookup keys for getdouinf. Array.BinarySearch finds an entry only if this array stays in
    /// ascending ordinal order. In that order digits sort before uppercase letters, and uppercase
    /// before lowercase. A new name must therefore be inserted at its ordinal position, not
    /// appended, and its enum member must go at the same position in dinfsyms. For example,
    /// "biOptimizer128bitTime", "biOptimizer64bitTime" and "biOptimizerTime" sit in that order
    /// because '1' &lt; '6' &lt; 'T' at the first character where they differ.
    /// </summary>
    private static string[] dinfnames = { "anaProScalarizedConstraintMatrixDensity","biCleanTime","biDualTime","biOptimizer128bitTime","biOptimizer64bitTime","biOptimizerTime","biPrimalTime","biTime","concurrentTime","fixingMaxPerturbation","fixingTotalPerturbation","foldingFactor","foldingTime","intpntDualFeas","intpntDualObj","intpntFactorNumFlops","intpntOptStatus","intpntOrderTime","intpntPrimalFeas","intpntPrimalObj","intpntSetupTime","intpntTime","mioCliqueSelectionTime","mioCliqueSeparationTime","mioCmirSelectionTime","mioCmirSeparationTime","mioConstructSolutionObj","mioDualBoundAfterPresolve","mioGmiSelectionTime","mioGmiSeparationTime","mioImpliedBoundSelectionTime","mioImpliedBoundSeparationTime","mioInitialFeasibleSolutionObj","mioKnapsackCoverSelectionTime","mioKnapsackCoverSeparationTime","mioLiproSelectionTime","mioLiproSeparationTime","mioObjAbsGap","mioObjBound","mioObjInt","mioObjRelGap","mioProbingTime","mioRootCutSelectionTime","mioRootCutSeparationTime","mioRootOptimizerTime","mioRootPresolveTime","mioRootTime","mioSymmetryDetectionTime","mioSymmetryFactor","mioTime","mioUserObjCut","optimizerTicks","optimizerTime","presolveEliTime","presolveLindepTime","presolveTime","presolveTotalPrimalPerturbation","primalRepairPenaltyObj","qcqoReformulateMaxPerturbation","qcqoReformulateTime","qcqoReformulateWorstCholeskyColumnScaling","qcqoReformulateWorstCholeskyDiagScaling","readDataTime","remoteTime","simDualTime","simFeas","simObj","simPrimalTime","simTime","solBasDualObj","solBasDviolcon","solBasDviolvar","solBasNrmBarx","solBasNrmSlc","solBasNrmSlx","solBasNrmSuc","solBasNrmSux","solBasNrmXc","solBasNrmXx","solBasNrmY","solBasPrimalObj","solBasPviolcon","solBasPviolvar","solItgNrmBarx","solItgNrmXc","solItgNrmXx","solItgPrimalObj","solItgPviolacc","solItgPviolbarvar","solItgPviolcon","solItgPviolcones","solItgPvioldjc","solItgPviolitg","solItgPviolvar","solItrDualObj","solItrDviolacc","solItrDviolbarvar","solItrDviolcon","solItrDviolcones","solItrDviolvar","solItrNrmBars","solItrNrmBarx","solItrNrmSlc","solItrNrmSlx","solItrNrmSnx","solItrNrmSuc","solItrNrmSux","solItrNrmXc","solItrNrmXx","solItrNrmY","solItrPrimalObj","solItrPviolacc","solItrPviolbarvar","solItrPviolcon","solItrPviolcones","solItrPviolvar","toConicTime","undualizeBiDualTime","undualizeBiInitializeTime","undualizeBiOptimizer128bitTime","undualizeBiOptimizer64bitTime","undualizeBiOptimizerTime","undualizeBiPrimalTime","undualizeBiTime","unfoldBiDualTime","unfoldBiInitializeTime","unfoldBiOptimizer128bitTime","unfoldBiOptimizer64bitTime","unfoldBiOptimizerTime","unfoldBiPrimalTime","unfoldBiTime","writeDataTime" };
    /// <summary>
    /// Lookup keys for getintinf, kept in ordinal order and paired with iinfsyms by index.
    /// "mioNumSolvedNodes" comes before "mioNumbin" because 'S' (83) sorts before 'b' (98); a
    /// case-insensitive sort would reverse the two and break the search. "mioUserObjCut" also
    /// appears in dinfnames, so the method the caller picks decides which enum the name resolves
    /// to.
    /// </summary>
    private static string[] iinfnames = { "anaProNumCon","anaProNumConEq","anaProNumConFr","anaProNumConLo","anaProNumConRa","anaProNumConUp","anaProNumVar","anaProNumVarBin","anaProNumVarCont","anaProNumVarEq","anaProNumVarFr","anaProNumVarInt","anaProNumVarLo","anaProNumVarRa","anaProNumVarUp","concurrentWinningOptimizer","foldingApplied","intpntFactorDimDense","intpntIter","intpntNumThreads","intpntSolveDual","mioAbsgapSatisfied","mioCliqueTableSize","mioConstructSolution","mioFinalNumbin","mioFinalNumbinconevar","mioFinalNumcon","mioFinalNumcone","mioFinalNumconevar","mioFinalNumcont","mioFinalNumcontconevar","mioFinalNumdexpcones","mioFinalNumdjc","mioFinalNumdpowcones","mioFinalNumint","mioFinalNumintconevar","mioFinalNumpexpcones","mioFinalNumppowcones","mioFinalNumqcones","mioFinalNumrqcones","mioFinalNumvar","mioInitialFeasibleSolution","mioNodeDepth","mioNumActiveNodes","mioNumActiveRootCuts","mioNumBlocksSolvedInBb","mioNumBlocksSolvedInPresolve","mioNumBranch","mioNumIntSolutions","mioNumRelax","mioNumRepeatedPresolve","mioNumRestarts","mioNumRootCutRounds","mioNumSelectedCliqueCuts","mioNumSelectedCmirCuts","mioNumSelectedGomoryCuts","mioNumSelectedImpliedBoundCuts","mioNumSelectedKnapsackCoverCuts","mioNumSelectedLiproCuts","mioNumSeparatedCliqueCuts","mioNumSeparatedCmirCuts","mioNumSeparatedGomoryCuts","mioNumSeparatedImpliedBoundCuts","mioNumSeparatedKnapsackCoverCuts","mioNumSeparatedLiproCuts","mioNumSolvedNodes","mioNumbin","mioNumbinconevar","mioNumcon","mioNumcone","mioNumconevar","mioNumcont","mioNumcontconevar","mioNumdexpcones","mioNumdjc","mioNumdpowcones","mioNumint","mioNumintconevar","mioNumpexpcones","mioNumppowcones","mioNumqcones","mioNumrqcones","mioNumvar","mioObjBoundDefined","mioPresolvedNumbin","mioPresolvedNumbinconevar","mioPresolvedNumcon","mioPresolvedNumcone","mioPresolvedNumconevar","mioPresolvedNumcont","mioPresolvedNumcontconevar","mioPresolvedNumdexpcones","mioPresolvedNumdjc","mioPresolvedNumdpowcones","mioPresolvedNumint","mioPresolvedNumintconevar","mioPresolvedNumpexpcones","mioPresolvedNumppowcones","mioPresolvedNumqcones","mioPresolvedNumrqcones","mioPresolvedNumvar","mioRelgapSatisfied","mioTotalNumSelectedCuts","mioTotalNumSeparatedCuts","mioUserObjCut","optNumcon","optNumvar","optimizeResponse","presolveNumPrimalPerturbations","purifyDualSuccess","purifyPrimalSuccess","rdNumbarvar","rdNumcon","rdNumcone","rdNumintvar","rdNumq","rdNumvar","rdProtype","simDualDegIter","simDualHotstart","simDualHotstartLu","simDualInfIter","simDualIter","simNumcon","simNumvar","simPrimalDegIter","simPrimalHotstart","simPrimalHotstartLu","simPrimalInfIter","simPrimalIter","simSolveDual","solBasProsta","solBasSolsta","solItgProsta","solItgSolsta","solItrProsta","solItrSolsta","stoNumARealloc" };
    /// <summary>
    /// Lookup keys for getlintinf, under the same ordinal-order rule and paired with liinfsyms by
    /// index. "undualizeBiOptimize64bitIter" precedes "undualizeBiOptimizer128bitIter" because,
    /// after the shared prefix "undualizeBiOptimize", '6' (54) sorts before 'r' (114).
    /// </summary>
    private static string[] liinfnames = { "anaProScalarizedConstraintMatrixNumColumns","anaProScalarizedConstraintMatrixNumNz","anaProScalarizedConstraintMatrixNumRows","biCleanIter","biDualIter","biPrimalIter","intpntFactorNumNz","mioAnz","mioFinalAnz","mioIntpntIter","mioNumDualIllposedCer","mioNumPrimIllposedCer","mioPresolvedAnz","mioSimplexIter","rdNumacc","rdNumanz","rdNumdjc","rdNumqnz","simplexIter","undualizeBiDualIter","undualizeBiOptimize64bitIter","undualizeBiOptimizer128bitIter","undualizeBiPrimalIter","unfoldBiDualIter","unfoldBiOptimizer128bitIter","unfoldBiOptimizer64bitIter","unfoldBiOptimizerIter","unfoldBiPrimalIter" };

    /// <summary>
    /// Result table for getdouinf, aligned entry for entry with dinfnames: element k is returned
    /// for the name dinfnames[k]. Its order follows the sorted names, not the numeric values of the
    /// enum members. Both arrays must have the same length so that every index found in the names
    /// is valid here. Element 0 also serves as the placeholder written to the out parameter on a
    /// miss.
    /// </summary>
    private static evnerel.dinfitem[] dinfsyms = {
        evnerel.dinfitem.ana_pro_scalarized_constraint_matrix_density,
        evnerel.dinfitem.bi_clean_time,
        evnerel.dinfitem.bi_dual_time,
        evnerel.dinfitem.bi_optimizer_128bit_time,
        evnerel.dinfitem.bi_optimizer_64bit_time,
        evnerel.dinfitem.bi_optimizer_time,
        evnerel.dinfitem.bi_primal_time,
        evnerel.dinfitem.bi_time,
        evnerel.dinfitem.concurrent_time,
        evnerel.dinfitem.fixing_max_perturbation,
        evnerel.dinfitem.fixing_total_perturbation,
        evnerel.dinfitem.folding_factor,
        evnerel.dinfitem.folding_time,
        evnerel.dinfitem.intpnt_dual_feas,
        evnerel.dinfitem.intpnt_dual_obj,
        evnerel.dinfitem.intpnt_factor_num_flops,
        evnerel.dinfitem.intpnt_opt_status,
        evnerel.dinfitem.intpnt_order_time,
        evnerel.dinfitem.intpnt_primal_feas,
        evnerel.dinfitem.intpnt_primal_obj,
        evnerel.dinfitem.intpnt_setup_time,
        evnerel.dinfitem.intpnt_time,
        evnerel.dinfitem.mio_clique_selection_time,
        evnerel.dinfitem.mio_clique_separation_time,
        evnerel.dinfitem.mio_cmir_selection_time,
        evnerel.dinfitem.mio_cmir_separation_time,
        evnerel.dinfitem.mio_construct_solution_obj,
        evnerel.dinfitem.mio_dual_bound_after_presolve,
        evnerel.dinfitem.mio_gmi_selection_time,
        evnerel.dinfitem.mio_gmi_separation_time,
        evnerel.dinfitem.mio_implied_bound_selection_time,
        evnerel.dinfitem.mio_implied_bound_separation_time,
        evnerel.dinfitem.mio_initial_feasible_solution_obj,
        evnerel.dinfitem.mio_knapsack_cover_selection_time,
        evnerel.dinfitem.mio_knapsack_cover_separation_time,
        evnerel.dinfitem.mio_lipro_selection_time,
        evnerel.dinfitem.mio_lipro_separation_time,
        evnerel.dinfitem.mio_obj_abs_gap,
        evnerel.dinfitem.mio_obj_bound,
        evnerel.dinfitem.mio_obj_int,
        evnerel.dinfitem.mio_obj_rel_gap,
        evnerel.dinfitem.mio_probing_time,
        evnerel.dinfitem.mio_root_cut_selection_time,
        evnerel.dinfitem.mio_root_cut_separation_time,
        evnerel.dinfitem.mio_root_optimizer_time,
        evnerel.dinfitem.mio_root_presolve_time,
        evnerel.dinfitem.mio_root_time,
        evnerel.dinfitem.mio_symmetry_detection_time,
        evnerel.dinfitem.mio_symmetry_factor,
        evnerel.dinfitem.mio_time,
        evnerel.dinfitem.mio_user_obj_cut,
        evnerel.dinfitem.optimizer_ticks,
        evnerel.dinfitem.optimizer_time,
        evnerel.dinfitem.presolve_eli_time,
        evnerel.dinfitem.presolve_lindep_time,
        evnerel.dinfitem.presolve_time,
        evnerel.dinfitem.presolve_total_primal_perturbation,
        evnerel.dinfitem.primal_repair_penalty_obj,
        evnerel.dinfitem.qcqo_reformulate_max_perturbation,
        evnerel.dinfitem.qcqo_reformulate_time,
        evnerel.dinfitem.qcqo_reformulate_worst_cholesky_column_scaling,
        evnerel.dinfitem.qcqo_reformulate_worst_cholesky_diag_scaling,
        evnerel.dinfitem.read_data_time,
        evnerel.dinfitem.remote_time,
        evnerel.dinfitem.sim_dual_time,
        evnerel.dinfitem.sim_feas,
        evnerel.dinfitem.sim_obj,
        evnerel.dinfitem.sim_primal_time,
        evnerel.dinfitem.sim_time,
        evnerel.dinfitem.sol_bas_dual_obj,
        evnerel.dinfitem.sol_bas_dviolcon,
        evnerel.dinfitem.sol_bas_dviolvar,
        evnerel.dinfitem.sol_bas_nrm_barx,
        evnerel.dinfitem.sol_bas_nrm_slc,
        evnerel.dinfitem.sol_bas_nrm_slx,
        evnerel.dinfitem.sol_bas_nrm_suc,
        evnerel.dinfitem.sol_bas_nrm_sux,
        evnerel.dinfitem.sol_bas_nrm_xc,
        evnerel.dinfitem.sol_bas_nrm_xx,
        evnerel.dinfitem.sol_bas_nrm_y,
        evnerel.dinfitem.sol_bas_primal_obj,
        evnerel.dinfitem.sol_bas_pviolcon,
        evnerel.dinfitem.sol_bas_pviolvar,
        evnerel.dinfitem.sol_itg_nrm_barx,
        evnerel.dinfitem.sol_itg_nrm_xc,
        evnerel.dinfitem.sol_itg_nrm_xx,
        evnerel.dinfitem.sol_itg_primal_obj,
        evnerel.dinfitem.sol_itg_pviolacc,
        evnerel.dinfitem.sol_itg_pviolbarvar,
        evnerel.dinfitem.sol_itg_pviolcon,
        evnerel.dinfitem.sol_itg_pviolcones,
        evnerel.dinfitem.sol_itg_pvioldjc,
        evnerel.dinfitem.sol_itg_pviolitg,
        evnerel.dinfitem.sol_itg_pviolvar,
        evnerel.dinfitem.sol_itr_dual_obj,
        evnerel.dinfitem.sol_itr_dviolacc,
        evnerel.dinfitem.sol_itr_dviolbarvar,
        evnerel.dinfitem.sol_itr_dviolcon,
        evnerel.dinfitem.sol_itr_dviolcones,
        evnerel.dinfitem.sol_itr_dviolvar,
        evnerel.dinfitem.sol_itr_nrm_bars,
        evnerel.dinfitem.sol_itr_nrm_barx,
        evnerel.dinfitem.sol_itr_nrm_slc,
        evnerel.dinfitem.sol_itr_nrm_slx,
        evnerel.dinfitem.sol_itr_nrm_snx,
        evnerel.dinfitem.sol_itr_nrm_suc,
        evnerel.dinfitem.sol_itr_nrm_sux,
        evnerel.dinfitem.sol_itr_nrm_xc,
        evnerel.dinfitem.sol_itr_nrm_xx,
        evnerel.dinfitem.sol_itr_nrm_y,
        evnerel.dinfitem.sol_itr_primal_obj,
        evnerel.dinfitem.sol_itr_pviolacc,
        evnerel.dinfitem.sol_itr_pviolbarvar,
        evnerel.dinfitem.sol_itr_pviolcon,
        evnerel.dinfitem.sol_itr_pviolcones,
        evnerel.dinfitem.sol_itr_pviolvar,
        evnerel.dinfitem.to_conic_time,
        evnerel.dinfitem.undualize_bi_dual_time,
        evnerel.dinfitem.undualize_bi_initialize_time,
        evnerel.dinfitem.undualize_bi_optimizer_128bit_time,
        evnerel.dinfitem.undualize_bi_optimizer_64bit_time,
        evnerel.dinfitem.undualize_bi_optimizer_time,
        evnerel.dinfitem.undualize_bi_primal_time,
        evnerel.dinfitem.undualize_bi_time,
        evnerel.dinfitem.unfold_bi_dual_time,
        evnerel.dinfitem.unfold_bi_initialize_time,
        evnerel.dinfitem.unfold_bi_optimizer_128bit_time,
        evnerel.dinfitem.unfold_bi_optimizer_64bit_time,
        evnerel.dinfitem.unfold_bi_optimizer_time,
        evnerel.dinfitem.unfold_bi_primal_time,
        evnerel.dinfitem.unfold_bi_time,
        evnerel.dinfitem.write_data_time
    };

    /// <summary>
    /// Result table for getintinf, aligned with iinfnames and following its sorted order. As a
    /// check of the alignment, index 18 holds intpnt_iter and iinfnames[18] is "intpntIter". Adding
    /// or removing an entry in one array without the other shifts every later pairing by one
    /// position.
    /// </summary>
    private static evnerel.iinfitem[] iinfsyms = {
        evnerel.iinfitem.ana_pro_num_con,
        evnerel.iinfitem.ana_pro_num_con_eq,
        evnerel.iinfitem.ana_pro_num_con_fr,
        evnerel.iinfitem.ana_pro_num_con_lo,
        evnerel.iinfitem.ana_pro_num_con_ra,
        evnerel.iinfitem.ana_pro_num_con_up,
        evnerel.iinfitem.ana_pro_num_var,
        evnerel.iinfitem.ana_pro_num_var_bin,
        evnerel.iinfitem.ana_pro_num_var_cont,
        evnerel.iinfitem.ana_pro_num_var_eq,
        evnerel.iinfitem.ana_pro_num_var_fr,
        evnerel.iinfitem.ana_pro_num_var_int,
        evnerel.iinfitem.ana_pro_num_var_lo,
        evnerel.iinfitem.ana_pro_num_var_ra,
        evnerel.iinfitem.ana_pro_num_var_up,
        evnerel.iinfitem.concurrent_winning_optimizer,
        evnerel.iinfitem.folding_applied,
        evnerel.iinfitem.intpnt_factor_dim_dense,
        evnerel.iinfitem.intpnt_iter,
        evnerel.iinfitem.intpnt_num_threads,
        evnerel.iinfitem.intpnt_solve_dual,
        evnerel.iinfitem.mio_absgap_satisfied,
        evnerel.iinfitem.mio_clique_table_size,
        evnerel.iinfitem.mio_construct_solution,
        evnerel.iinfitem.mio_final_numbin,
        evnerel.iinfitem.mio_final_numbinconevar,
        evnerel.iinfitem.mio_final_numcon,
        evnerel.iinfitem.mio_final_numcone,
        evnerel.iinfitem.mio_final_numconevar,
        evnerel.iinfitem.mio_final_numcont,
        evnerel.iinfitem.mio_final_numcontconevar,
        evnerel.iinfitem.mio_final_numdexpcones,
        evnerel.iinfitem.mio_final_numdjc,
        evnerel.iinfitem.mio_final_numdpowcones,
        evnerel.iinfitem.mio_final_numint,
        evnerel.iinfitem.mio_final_numintconevar,
        evnerel.iinfitem.mio_final_numpexpcones,
        evnerel.iinfitem.mio_final_numppowcones,
        evnerel.iinfitem.mio_final_numqcones,
        evnerel.iinfitem.mio_final_numrqcones,
        evnerel.iinfitem.mio_final_numvar,
        evnerel.iinfitem.mio_initial_feasible_solution,
        evnerel.iinfitem.mio_node_depth,
        evnerel.iinfitem.mio_num_active_nodes,
        evnerel.iinfitem.mio_num_active_root_cuts,
        evnerel.iinfitem.mio_num_blocks_solved_in_bb,
        evnerel.iinfitem.mio_num_blocks_solved_in_presolve,
        evnerel.iinfitem.mio_num_branch,
        evnerel.iinfitem.mio_num_int_solutions,
        evnerel.iinfitem.mio_num_relax,
        evnerel.iinfitem.mio_num_repeated_presolve,
        evnerel.iinfitem.mio_num_restarts,
        evnerel.iinfitem.mio_num_root_cut_rounds,
        evnerel.iinfitem.mio_num_selected_clique_cuts,
        evnerel.iinfitem.mio_num_selected_cmir_cuts,
        evnerel.iinfitem.mio_num_selected_gomory_cuts,
        evnerel.iinfitem.mio_num_selected_implied_bound_cuts,
        evnerel.iinfitem.mio_num_selected_knapsack_cover_cuts,
        evnerel.iinfitem.mio_num_selected_lipro_cuts,
        evnerel.iinfitem.mio_num_separated_clique_cuts,
        evnerel.iinfitem.mio_num_separated_cmir_cuts,
        evnerel.iinfitem.mio_num_separated_gomory_cuts,
        evnerel.iinfitem.mio_num_separated_implied_bound_cuts,
        evnerel.iinfitem.mio_num_separated_knapsack_cover_cuts,
        evnerel.iinfitem.mio_num_separated_lipro_cuts,
        evnerel.iinfitem.mio_num_solved_nodes,
        evnerel.iinfitem.mio_numbin,
        evnerel.iinfitem.mio_numbinconevar,
        evnerel.iinfitem.mio_numcon,
        evnerel.iinfitem.mio_numcone,
        evnerel.iinfitem.mio_numconevar,
        evnerel.iinfitem.mio_numcont,
        evnerel.iinfitem.mio_numcontconevar,
        evnerel.iinfitem.mio_numdexpcones,
        evnerel.iinfitem.mio_numdjc,
        evnerel.iinfitem.mio_numdpowcones,
        evnerel.iinfitem.mio_numint,
        evnerel.iinfitem.mio_numintconevar,
        evnerel.iinfitem.mio_numpexpcones,
        evnerel.iinfitem.mio_numppowcones,
        evnerel.iinfitem.mio_numqcones,
        evnerel.iinfitem.mio_numrqcones,
        evnerel.iinfitem.mio_numvar,
        evnerel.iinfitem.mio_obj_bound_defined,
        evnerel.iinfitem.mio_presolved_numbin,
        evnerel.iinfitem.mio_presolved_numbinconevar,
        evnerel.iinfitem.mio_presolved_numcon,
        evnerel.iinfitem.mio_presolved_numcone,
        evnerel.iinfitem.mio_presolved_numconevar,
        evnerel.iinfitem.mio_presolved_numcont,
        evnerel.iinfitem.mio_presolved_numcontconevar,
        evnerel.iinfitem.mio_presolved_numdexpcones,
        evnerel.iinfitem.mio_presolved_numdjc,
        evnerel.iinfitem.mio_presolved_numdpowcones,
        evnerel.iinfitem.mio_presolved_numint,
        evnerel.iinfitem.mio_presolved_numintconevar,
        evnerel.iinfitem.mio_presolved_numpexpcones,
        evnerel.iinfitem.mio_presolved_numppowcones,
        evnerel.iinfitem.mio_presolved_numqcones,
        evnerel.iinfitem.mio_presolved_numrqcones,
        evnerel.iinfitem.mio_presolved_numvar,
        evnerel.iinfitem.mio_relgap_satisfied,
        evnerel.iinfitem.mio_total_num_selected_cuts,
        evnerel.iinfitem.mio_total_num_separated_cuts,
        evnerel.iinfitem.mio_user_obj_cut,
        evnerel.iinfitem.opt_numcon,
        evnerel.iinfitem.opt_numvar,
        evnerel.iinfitem.optimize_response,
        evnerel.iinfitem.presolve_num_primal_perturbations,
        evnerel.iinfitem.purify_dual_success,
        evnerel.iinfitem.purify_primal_success,
        evnerel.iinfitem.rd_numbarvar,
        evnerel.iinfitem.rd_numcon,
        evnerel.iinfitem.rd_numcone,
        evnerel.iinfitem.rd_numintvar,
        evnerel.iinfitem.rd_numq,
        evnerel.iinfitem.rd_numvar,
        evnerel.iinfitem.rd_protype,
        evnerel.iinfitem.sim_dual_deg_iter,
        evnerel.iinfitem.sim_dual_hotstart,
        evnerel.iinfitem.sim_dual_hotstart_lu,
        evnerel.iinfitem.sim_dual_inf_iter,
        evnerel.iinfitem.sim_dual_iter,
        evnerel.iinfitem.sim_numcon,
        evnerel.iinfitem.sim_numvar,
        evnerel.iinfitem.sim_primal_deg_iter,
        evnerel.iinfitem.sim_primal_hotstart,
        evnerel.iinfitem.sim_primal_hotstart_lu,
        evnerel.iinfitem.sim_primal_inf_iter,
        evnerel.iinfitem.sim_primal_iter,
        evnerel.iinfitem.sim_solve_dual,
        evnerel.iinfitem.sol_bas_prosta,
        evnerel.iinfitem.sol_bas_solsta,
        evnerel.iinfitem.sol_itg_prosta,
        evnerel.iinfitem.sol_itg_solsta,
        evnerel.iinfitem.sol_itr_prosta,
        evnerel.iinfitem.sol_itr_solsta,
        evnerel.iinfitem.sto_num_a_realloc
    };

    /// <summary>
    /// Result table for getlintinf, aligned with liinfnames. Index 4 holds bi_dual_iter, matching
    /// liinfnames[4] = "biDualIter". Element 0 is also the value getlintinf writes on a miss.
    /// </summary>
    private static evnerel.liinfitem[] liinfsyms = {
        evnerel.liinfitem.ana_pro_scalarized_constraint_matrix_num_columns,
        evnerel.liinfitem.ana_pro_scalarized_constraint_matrix_num_nz,
        evnerel.liinfitem.ana_pro_scalarized_constraint_matrix_num_rows,
        evnerel.liinfitem.bi_clean_iter,
        evnerel.liinfitem.bi_dual_iter,
        evnerel.liinfitem.bi_primal_iter,
        evnerel.liinfitem.intpnt_factor_num_nz,
        evnerel.liinfitem.mio_anz,
        evnerel.liinfitem.mio_final_anz,
        evnerel.liinfitem.mio_intpnt_iter,
        evnerel.liinfitem.mio_num_dual_illposed_cer,
        evnerel.liinfitem.mio_num_prim_illposed_cer,
        evnerel.liinfitem.mio_presolved_anz,
        evnerel.liinfitem.mio_simplex_iter,
        evnerel.liinfitem.rd_numacc,
        evnerel.liinfitem.rd_numanz,
        evnerel.liinfitem.rd_numdjc,
        evnerel.liinfitem.rd_numqnz,
        evnerel.liinfitem.simplex_iter,
        evnerel.liinfitem.undualize_bi_dual_iter,
        evnerel.liinfitem.undualize_bi_optimize_64bit_iter,
        evnerel.liinfitem.undualize_bi_optimizer_128bit_iter,
        evnerel.liinfitem.undualize_bi_primal_iter,
        evnerel.liinfitem.unfold_bi_dual_iter,
        evnerel.liinfitem.unfold_bi_optimizer_128bit_iter,
        evnerel.liinfitem.unfold_bi_optimizer_64bit_iter,
        evnerel.liinfitem.unfold_bi_optimizer_iter,
        evnerel.liinfitem.unfold_bi_primal_iter
     };

    /// <summary>
    /// Resolves a name to its evnerel.dinfitem member and returns true, or returns false when the
    /// name is absent. Trace for "biTime": the binary search lands on index 7, and dinfsyms[7] is
    /// bi_time. Matching is exact and case-sensitive, so "BiTime" and the enum-style spelling
    /// "bi_time" both return false.
    /// </summary>
    protected internal static bool getdouinf(string infname, out evnerel.dinfitem itm)
    {
        // The ordinal comparer has to agree with the order in which dinfnames is written. The
        // search returns the index of a match, or a negative number (the bitwise complement of the
        // insertion point) when the name is absent; a name sorting after "writeDataTime", for
        // example, yields the complement of the array length.
        int idx = Array.BinarySearch(dinfnames, infname, System.StringComparer.Ordinal);
        // Index 0 is a real hit (the first name), so the test is >= 0 rather than > 0.
        if (idx >= 0)
        {
            // Reading the symbol at the same index depends on dinfsyms being aligned with
            // dinfnames.
            itm = dinfsyms[idx];
            return true;
        }
        else
        {
            // An out parameter must be assigned on every return path, so the first symbol is
            // written as a placeholder. That symbol is a genuine enum member, so it cannot itself
            // signal failure.
            itm = dinfsyms[0];
            // Callers have to test this result before using itm; otherwise an unknown name would
            // silently act as the first item.
            return false;
        }
    }

    /// <summary>
    /// Same lookup as getdouinf over the iinfnames and iinfsyms pair. Trace for "intpntIter": the
    /// search returns 18, and iinfsyms[18] is intpnt_iter. A name that exists only in another
    /// table, such as "biTime", returns false here.
    /// </summary>
    protected internal static bool getintinf(string infname, out evnerel.iinfitem itm)
    {
        // This search relies on iinfnames being in ordinal order, as it is for the other two name
        // arrays.
        int idx = Array.BinarySearch(iinfnames, infname, System.StringComparer.Ordinal);
        // As in getdouinf, 0 counts as found; "anaProNumCon" resolves at index 0.
        if (idx >= 0)
        {
            // The found index is used directly in the parallel symbol array, with no further
            // check.
            itm = iinfsyms[idx];
            return true;
        }
        else
        {
            // Placeholder to satisfy the out parameter: ana_pro_num_con, the first entry.
            itm = iinfsyms[0];
            // The false result is the only signal that itm is a placeholder.
            return false;
        }
    }

    /// <summary>
    /// Same pattern for evnerel.liinfitem. Trace for "simplexIter": the search returns 18, and
    /// liinfsyms[18] is simplex_iter.
    /// </summary>
    protected internal static bool getlintinf(string infname, out evnerel.liinfitem itm)
    {
        // Ordinal comparison makes "SimplexIter" miss even though it differs from a stored key
        // only in case.
        int idx = Array.BinarySearch(liinfnames, infname, System.StringComparer.Ordinal);
        // Negative means absent; zero or more is a valid index into both parallel arrays.
        if (idx >= 0)
        {
            // Pairs with liinfnames by position.
            itm = liinfsyms[idx];
            return true;
        }
        else
        {
            // Writes the first entry as a placeholder so the out parameter is assigned on this
            // path too.
            itm = liinfsyms[0];
            // Reports the miss to the caller.
            return false;
        }
    }

};
