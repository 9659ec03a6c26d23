namespace evnerel
{

    /// <summary>
    ///Holds the constants.
    /// </summary>

    public class Val
    {
        /// <summary>
        ///Basis identification never done.
        /// </summary>
        public const int bi_never = 0;
        /// <summary>
        ///Basis identification always done.
        /// </summary>
        public const int bi_always = 1;
        /// <summary>
        ///Basis identification done if not error occurs.
        /// </summary>
        public const int bi_no_error = 2;
        /// <summary>
        ///Basis identification done when the solution status is optimal or the solution status is suboptimal.
        /// </summary>
        public const int bi_if_feasible = 3;
        /// <summary>
        ///Currently not used.
        /// </summary>
        public const int bi_reservered = 4;
        /// <summary>
        ///The convexity check will be turned off.
        /// </summary>
        public const int check_convexity_none = 0;
        /// <summary>
        ///A simple convexity check will be turned on. This is the default value.
        /// </summary>
        public const int check_convexity_simple = 1;
        /// <summary>
        ///More thorough and expensive convex check will be turned on. This option should only be used if convexity is critical.
        /// </summary>
        public const int check_convexity_full = 2;
        /// <summary>
        ///The file is saved without compression.
        /// </summary>
        public const int compress_none = 0;
        /// <summary>
        ///The type of compression used is chosen automatically.
        /// </summary>
        public const int compress_free = 1;
        /// <summary>
        ///The type of compression used gzip compatible.
        /// </summary>
        public const int compress_gzip = 2;
        /// <summary>
        ///The file is saved in compressed Zstandard format.
        /// </summary>
        public const int compress_zstd = 3;
        /// <summary>
        ///The file extension determines the data file format.
        /// </summary>
        public const int data_format_extension = 0;
        /// <summary>
        ///The data file is MPS formatted.
        /// </summary>
        public const int data_format_mps = 1;
        /// <summary>
        ///The data file is LP formatted.
        /// </summary>
        public const int data_format_lp = 2;
        /// <summary>
        ///The data file is an optimization problem formatted file.
        /// </summary>
        public const int data_format_op = 3;
        /// <summary>
        ///The data is in a relaxed free MPS format.
        /// </summary>
        public const int data_format_free_mps = 4;
        /// <summary>
        ///The data file is a EVNEREL task file.
        /// </summary>
        public const int data_format_task = 5;
        /// <summary>
        ///The data is in EVNEREL PTF format.
        /// </summary>
        public const int data_format_ptf = 6;
        /// <summary>
        ///The data is in CBF format.
        /// </summary>
        public const int data_format_cb = 7;
        /// <summary>
        ///The data file is a JSON EVNEREL task file.
        /// </summary>
        public const int data_format_json_task = 8;
        /// <summary>
        ///The file is read only.
        /// </summary>
        public const int iomode_read = 0;
        /// <summary>
        ///The file is write only.
        /// </summary>
        public const int iomode_write = 1;
        /// <summary>
        ///The file is to read and write.
        /// </summary>
        public const int iomode_readwrite = 2;
        /// <summary>
        ///The preferred child node is selected automatically.
        /// </summary>
        public const int branch_dir_free = 0;
        /// <summary>
        ///The preferred child node is the one where the variable is rounded up.
        /// </summary>
        public const int branch_dir_up = 1;
        /// <summary>
        ///The preferred child node is the one where the variable is rounded down.
        /// </summary>
        public const int branch_dir_down = 2;
        /// <summary>
        ///The preferred child node is the closest to the optimal non-integer value.
        /// </summary>
        public const int branch_dir_near = 3;
        /// <summary>
        ///The preferred child node is the further away from the optimal non-integer value.
        /// </summary>
        public const int branch_dir_far = 4;
        /// <summary>
        ///Branch in direction such that the fractional part is closest to 0.5.
        /// </summary>
        public const int branch_dir_root_lp = 5;
        /// <summary>
        ///Branch in direction of incumbent if possible.
        /// </summary>
        public const int branch_dir_guided = 6;
        /// <summary>
        ///Branch using pseudocost.
        /// </summary>
        public const int branch_dir_pseudocost = 7;
        /// <summary>
        ///MIO continuous solution is not reported.
        /// </summary>
        public const int mio_cont_sol_none = 0;
        /// <summary>
        ///MIO Root optimizer's solution is reported.
        /// </summary>
        public const int mio_cont_sol_root = 1;
        /// <summary>
        ///MIO integer solution is reported.
        /// </summary>
        public const int mio_cont_sol_itg = 2;
        /// <summary>
        ///MIO relaxed integer solution is reported.
        /// </summary>
        public const int mio_cont_sol_itg_rel = 3;
        /// <summary>
        ///The objective bound is ignored.
        /// </summary>
        public const int mio_mode_ignored = 0;
        /// <summary>
        ///Integer feasibility is considered when the objective bound is used.
        /// </summary>
        public const int mio_mode_satisfied = 1;
        /// <summary>
        ///The optimizer uses automatic selection.
        /// </summary>
        public const int mio_node_selection_free = 0;
        /// <summary>
        ///The optimizer uses a depth first selection.
        /// </summary>
        public const int mio_node_selection_first = 1;
        /// <summary>
        ///The optimizer uses a best bound selection.
        /// </summary>
        public const int mio_node_selection_best = 2;
        /// <summary>
        ///The optimizer uses selection with pseudocosts.
        /// </summary>
        public const int mio_node_selection_pseudo = 3;
        /// <summary>
        ///It is assumed that the MPS file satisfies the MPS standard strictly.
        /// </summary>
        public const int mps_format_strict = 0;
        /// <summary>
        ///It is assumed that the MPS file satisfies the MPS standard, but the Objective name may be omitted, And the RHS and BOUND vector name may be omitted.
        /// </summary>
        public const int mps_format_relaxed = 1;
        /// <summary>
        ///A token-based reader.
        /// </summary>
        public const int mps_format_free = 2;
        /// <summary>
        ///Assume that the MPS file is of the type produced by the CPLEX&#0153; problem type tool, that is, integer marker statements are used.
        /// </summary>
        public const int mps_format_cplex = 3;
        /// <summary>
        ///Switch the parameter off.
        /// </summary>
        public const int off = 0;
        /// <summary>
        ///Switch the parameter on.
        /// </summary>
        public const int on = 1;
        /// <summary>
        ///The interior-point optimizer for nonlinear convex problems is used.
        /// </summary>
        public const int optimizer_conic = 0;
        /// <summary>
        ///Dual simplex optimizer is used.
        /// </summary>
        public const int optimizer_dual_simplex = 1;
        /// <summary>
        ///The optimizer is chosen automatically.
        /// </summary>
        public const int optimizer_free = 2;
        /// <summary>
        ///One of the simple simplex methods is used.
        /// </summary>
        public const int optimizer_free_simplex = 3;
        /// <summary>
        ///The interior point optimizer is used.
        /// </summary>
        public const int optimizer_intpnt = 4;
        /// <summary>
        ///A mixed-integer optimizer is used.
        /// </summary>
        public const int optimizer_mixed_int = 5;
        /// <summary>
        ///Primal simplex optimizer is used.
        /// </summary>
        public const int optimizer_primal_simplex = 6;
        /// <summary>
        ///Let the optimizer choose the method.
        /// </summary>
        public const int order_method_free = 0;
        /// <summary>
        ///Use approximate minimum local fill-in ordering.
        /// </summary>
        public const int order_method_appminloc = 1;
        /// <summary>
        ///This option should only be used if recommended by EVNEREL support.
        /// </summary>
        public const int order_method_experimental = 2;
        /// <summary>
        ///Just try the graph partitioning based ordering methods.
        /// </summary>
        public const int order_method_try_graphpar = 3;
        /// <summary>
        ///Force the use of the graph partitioning based ordering methods.
        /// </summary>
        public const int order_method_force_graphpar = 4;
        /// <summary>
        ///No ordering is used.
        /// </summary>
        public const int order_method_none = 5;
        /// <summary>
        ///The presolve is off.
        /// </summary>
        public const int presolve_mode_off = 0;
        /// <summary>
        ///It is on.
        /// </summary>
        public const int presolve_mode_on = 1;
        /// <summary>
        ///It is automatically determined.
        /// </summary>
        public const int presolve_mode_free = 2;
        /// <summary>
        ///The optimizer chooses the scaling heuristic.
        /// </summary>
        public const int scaling_free = 0;
        /// <summary>
        ///No scaling is performed.
        /// </summary>
        public const int scaling_none = 1;
        /// <summary>
        ///A conservative scaling is performed.
        /// </summary>
        public const int scaling_moderate = 2;
        /// <summary>
        ///A very aggressive scaling is performed.
        /// </summary>
        public const int scaling_aggressive = 3;
        /// <summary>
        ///Scales with powers of 2 leaving the mantissa untouched.
        /// </summary>
        public const int scaling_method_pow2 = 0;
        /// <summary>
        ///The optimizer chooses the scaling method.
        /// </summary>
        public const int scaling_method_free = 1;
        /// <summary>
        ///Optimal partition type.
        /// </summary>
        public const int sensitivity_type_basis = 0;
        /// <summary>
        ///The optimizer uses an automatic selection criterion.
        /// </summary>
        public const int sim_selection_free = 0;
        /// <summary>
        ///The optimizer uses the non-partial selection rule.
        /// </summary>
        public const int sim_selection_full = 1;
        /// <summary>
        ///The optimizer uses the approximate steepest-edge selection rule.
        /// </summary>
        public const int sim_selection_ase = 2;
        /// <summary>
        ///The optimizer uses the Devex selection rule.
        /// </summary>
        public const int sim_selection_devex = 3;
        /// <summary>
        ///The optimizer uses the steepest-edge selection rule.
        /// </summary>
        public const int sim_selection_se = 4;
        /// <summary>
        ///The optimizer uses the partial selection rule.
        /// </summary>
        public const int sim_selection_partial = 5;
        /// <summary>
        ///The optimizer chooses automatically.
        /// </summary>
        public const int solve_free = 0;
        /// <summary>
        ///Primal variables are solved for and an optimal primal solution is computed.
        /// </summary>
        public const int solve_primal = 1;
        /// <summary>
        ///Dual variables are solved for and an optimal dual solution is computed.
        /// </summary>
        public const int solve_dual = 2;
        /// <summary>
        ///The optimizer chooses the starting point.
        /// </summary>
        public const int starting_point_free = 0;
        /// <summary>
        ///The optimizer guesses an advanced starting point.
        /// </summary>
        public const int starting_point_guess = 1;
        /// <summary>
        ///The all variables are set to constant.
        /// </summary>
        public const int starting_point_constant = 2;
        /// <summary>
        ///The optimizer guesses a starting point close to the bounds.
        /// </summary>
        public const int starting_point_satisfy_bounds = 3;
        /// <summary>
        ///Denotes the size of the license key.
        /// </summary>
        public const int license_buffer_length = 21;
        /// <summary>
        ///Maximum string length allowed in EVNEREL.
        /// </summary>
        public const int max_str_len = 1024;

    }
}
