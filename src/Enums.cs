namespace evnerel
{
  /// <summary>
  /// Bound kinds for constraints and variables; the numeric values are exchanged with the solver
  /// and must not change.
  /// </summary>
  public enum boundkey : int{
    /// <summary>
    /// The constraint or variable is lower bounded.
    /// </summary>
    lo=0,
    /// <summary>
    /// The constraint or variable is upper bounded.
    /// </summary>
    up=1,
    /// <summary>
    /// The constraint or variable is fixed.
    /// </summary>
    fx=2,
    /// <summary>
    /// The constraint or variable is free.
    /// </summary>
    fr=3,
    /// <summary>
    /// The constraint or variable is ranged.
    /// </summary>
    ra=4

  };

  /// <summary>
  /// Callback codes sent by the solver; the numbering is fixed and shared with the solver, so
  /// entries cannot be reordered.
  /// </summary>
  public enum callbackcode : int{
    /// <summary>
    /// Begin basis identification.
    /// </summary>
    begin_bi=0,
    /// <summary>
    /// Begin dual phase of basis identification.
    /// </summary>
    begin_bi_dual=1,
    /// <summary>
    /// Begin basis identification clean-up phase.
    /// </summary>
    begin_bi_initialize=2,
    begin_bi_optimizer=3,
    /// <summary>
    /// Begin basic identification primal and dual simplex optimizer.
    /// </summary>
    begin_bi_optimizer_primal_dual_simplex=4,
    /// <summary>
    /// Begin primal phase of basis identification.
    /// </summary>
    begin_bi_primal=5,
    /// <summary>
    /// Begin primal simplex optimizer for basis identification.
    /// </summary>
    begin_bi_primal_simplex=6,
    begin_concurrent=7,
    /// <summary>
    /// Begin conic optimizer.
    /// </summary>
    begin_conic=8,
    /// <summary>
    /// Begin sensitivity analysis.
    /// </summary>
    begin_dual_sensitivity=9,
    begin_dual_setup_bi=10,
    begin_dual_simplex=11,
    begin_dual_simplex_bi=12,
    begin_dualizer=13,
    begin_folding=14,
    begin_gp_order=15,
    /// <summary>
    /// Begin infeasibility analysis.
    /// </summary>
    begin_infeas_ana=16,
    /// <summary>
    /// Begin interior-point optimizer.
    /// </summary>
    begin_intpnt=17,
    /// <summary>
    /// Begin optimizer setup.
    /// </summary>
    begin_intpnt_setup=18,
    /// <summary>
    /// Begin waiting for license.
    /// </summary>
    begin_license_wait=19,
    begin_local_order=20,
    /// <summary>
    /// Begin mixed-integer optimizer.
    /// </summary>
    begin_mio=21,
    /// <summary>
    /// Begin EVNEREL optimizer.
    /// </summary>
    begin_optimizer=22,
    begin_order=23,
    /// <summary>
    /// Begin presolve.
    /// </summary>
    begin_presolve=24,
    begin_presolve_eliminator=25,
    begin_presolve_linear_dependencies=26,
    begin_primal_dual_simplex=27,
    begin_primal_repair=28,
    /// <summary>
    /// Begin primal sensitivity analysis.
    /// </summary>
    begin_primal_sensitivity=29,
    begin_primal_setup_bi=30,
    begin_primal_simplex=31,
    begin_qcqo_reformulate=32,
    begin_read=33,
    begin_root_cutgen=34,
    /// <summary>
    /// Begin simplex optimizer.
    /// </summary>
    begin_simplex=35,
    begin_solve_root_relax=36,
    begin_to_conic=37,
    begin_undualize_bi=38,
    begin_undualize_bi_dual=39,
    begin_undualize_bi_initialize=40,
    begin_undualize_bi_optimizer=41,
    begin_undualize_bi_optimizer_primal_dual_simplex=42,
    begin_undualize_bi_primal=43,
    /// <summary>
    /// Begin undualizing problem.
    /// </summary>
    begin_undualizing=44,
    begin_unfold_bi=45,
    begin_unfold_bi_dual=46,
    begin_unfold_bi_initialize=47,
    begin_unfold_bi_optimizer=48,
    begin_unfold_bi_optimizer_primal_dual_simplex=49,
    begin_unfold_bi_primal=50,
    begin_unfolding=51,
    /// <summary>
    /// Begin writing to a file.
    /// </summary>
    begin_write=52,
    bi_optimizer_primal_dual_simplex=53,
    conic=54,
    decomp_mio=55,
    dual_simplex=56,
    /// <summary>
    /// Basis identification has terminated.
    /// </summary>
    end_bi=57,
    /// <summary>
    /// End dual phase of basis identification.
    /// </summary>
    end_bi_dual=58,
    /// <summary>
    /// End basis identification clean-up phase.
    /// </summary>
    end_bi_initialize=59,
    end_bi_optimizer=60,
    /// <summary>
    /// End basic identification primal and dual simplex optimizer.
    /// </summary>
    end_bi_optimizer_primal_dual_simplex=61,
    /// <summary>
    /// End primal phase of basis identification.
    /// </summary>
    end_bi_primal=62,
    end_concurrent=63,
    /// <summary>
    /// End conic optimizer.
    /// </summary>
    end_conic=64,
    /// <summary>
    /// Called when sensitivity analysis has terminated.
    /// </summary>
    end_dual_sensitivity=65,
    end_dual_setup_bi=66,
    end_dual_simplex=67,
    end_dual_simplex_bi=68,
    end_dualizer=69,
    end_folding=70,
    end_gp_order=71,
    /// <summary>
    /// End infeasibility analysis.
    /// </summary>
    end_infeas_ana=72,
    /// <summary>
    /// End interior-point optimizer.
    /// </summary>
    end_intpnt=73,
    /// <summary>
    /// End optimizer setup.
    /// </summary>
    end_intpnt_setup=74,
    /// <summary>
    /// End waiting for license.
    /// </summary>
    end_license_wait=75,
    end_local_order=76,
    /// <summary>
    /// End mixed-integer optimizer.
    /// </summary>
    end_mio=77,
    end_optimizer=78,
    end_order=79,
    /// <summary>
    /// End presolve.
    /// </summary>
    end_presolve=80,
    /// <summary>
    /// End eliminator presolve.
    /// </summary>
    end_presolve_eliminator=81,
    /// <summary>
    /// End presolve to eliminate linear dependencies.
    /// </summary>
    end_presolve_linear_dependencies=82,
    end_primal_dual_simplex=83,
    end_primal_repair=84,
    /// <summary>
    /// Called when primal sensitivity analysis is terminated.
    /// </summary>
    end_primal_sensitivity=85,
    end_primal_setup_bi=86,
    end_primal_simplex=87,
    end_primal_simplex_bi=88,
    end_qcqo_reformulate=89,
    end_read=90,
    end_root_cutgen=91,
    /// <summary>
    /// End simplex optimizer.
    /// </summary>
    end_simplex=92,
    end_simplex_bi=93,
    end_solve_root_relax=94,
    end_to_conic=95,
    end_undualize_bi=96,
    end_undualize_bi_dual=97,
    end_undualize_bi_initialize=98,
    /// <summary>
    /// The name is kept exactly as written because it is a published identifier tied to its value.
    /// </summary>
    end_undualize_bi_opimizer_primal_dual_simplex=99,
    end_undualize_bi_optimizer=100,
    end_undualize_bi_primal=101,
    /// <summary>
    /// Called when dualizer is terminated.
    /// </summary>
    end_undualizing=102,
    end_unfold_bi=103,
    end_unfold_bi_dual=104,
    end_unfold_bi_initialize=105,
    end_unfold_bi_optimizer=106,
    end_unfold_bi_optimizer_primal_dual_simplex=107,
    end_unfold_bi_primal=108,
    end_unfolding=109,
    /// <summary>
    /// Called when write operation has terminated.
    /// </summary>
    end_write=110,
    gp_order=111,
    heartbeat=112,
    /// <summary>
    /// Called in each iteration during sensitivity analysis.
    /// </summary>
    im_dual_sensivity=113,
    /// <summary>
    /// Called in each iteration in dual simplex optimizer.
    /// </summary>
    im_dual_simplex=114,
    /// <summary>
    /// Called while waiting for license.
    /// </summary>
    im_license_wait=115,
    im_lu=116,
    /// <summary>
    /// Information from the mixed-integer optimizer.
    /// </summary>
    im_mio=117,
    /// <summary>
    /// Called in each iteration in mixed-integer optimizer.
    /// </summary>
    im_mio_dual_simplex=118,
    /// <summary>
    /// Called in each iteration in mixed-integer optimizer.
    /// </summary>
    im_mio_intpnt=119,
    /// <summary>
    /// Called in each iteration in mixed-integer optimizer.
    /// </summary>
    im_mio_primal_simplex=120,
    /// <summary>
    /// Called in each iteration during sensitivity analysis.
    /// </summary>
    im_primal_sensivity=121,
    /// <summary>
    /// Called in each iteration in primal simplex optimizer.
    /// </summary>
    im_primal_simplex=122,
    im_read=123,
    im_root_cutgen=124,
    im_simplex=125,
    intpnt=126,
    iterating_simplex=127,
    local_order=128,
    new_int_mio=129,
    order=130,
    precision_simplex=131,
    primal_dual_simplex=132,
    primal_simplex=133,
    qo_reformulate=134,
    read_opf=135,
    read_opf_section=136,
    restart_mio=137,
    simplex=138,
    solving_remote=139,
    undualize_bi_dual=140,
    undualize_bi_optimizer_primal_dual_simplex=141,
    undualize_bi_primal=142,
    unfold_bi_dual=143,
    unfold_bi_optimizer_primal_dual_simplex=144,
    unfold_bi_primal=145,
    update_bi_dual=146,
    update_bi_primal=147,
    update_bi_primal_simplex=148,
    update_dual_simplex=149,
    update_dual_simplex_bi=150,
    update_presolve=151,
    update_primal_simplex=152,
    write_opf=153

  };

  /// <summary>
  /// Compression choices for solver file input and output.
  /// </summary>
  public enum compresstype : int{
    /// <summary>
    /// No compression is used.
    /// </summary>
    none=0,
    /// <summary>
    /// The type of compression used is chosen automatically.
    /// </summary>
    free=1,
    /// <summary>
    /// The GZip compression format is used.
    /// </summary>
    gzip=2,
    /// <summary>
    /// The zstd compression format is used.
    /// </summary>
    zstd=3

  };

  /// <summary>
  /// Cone kinds; the values are exchanged with the solver.
  /// </summary>
  public enum conetype : int{
    /// <summary>
    /// The cone is a quadratic cone.
    /// </summary>
    quad=0,
    /// <summary>
    /// The cone is a rotated quadratic cone.
    /// </summary>
    rquad=1,
    /// <summary>
    /// The cone is a primal exponential cone.
    /// </summary>
    pexp=2,
    /// <summary>
    /// The cone is a dual exponential cone.
    /// </summary>
    dexp=3,
    /// <summary>
    /// The cone is a power cone.
    /// </summary>
    ppow=4,
    /// <summary>
    /// The cone is a dual power cone.
    /// </summary>
    dpow=5,
    /// <summary>
    /// The cone is a zero cone. <b>Not available when using the conic interface.</b> If the zero cone is specified to the conic interface, the bounds included in the cone are ignored.<br/>
    /// Since EVNEREL 11.0.
    /// </summary>
    zero=6

  };

  /// <summary>
  /// File formats for reading and writing; @ escapes the name extension as a C# identifier.
  /// </summary>
  public enum dataformat : int{
    /// <summary>
    /// Automatic file format recognition.
    /// </summary>
    @extension=0,
    /// <summary>
    /// The data file is MPS formatted.
    /// </summary>
    mps=1,
    /// <summary>
    /// The data file is LP formatted.
    /// </summary>
    lp=2,
    /// <summary>
    /// The data file is an optimization problem (.OPF) formatted.
    /// </summary>
    op=3,
    /// <summary>
    /// The data is a free MPS formatted file.
    /// </summary>
    free_mps=4,
    /// <summary>
    /// The data file is a EVNEREL task formatted file.
    /// </summary>
    task=5,
    /// <summary>
    /// Internal (not for external use) The file is a P-format formatted file.
    /// </summary>
    ptf=6,
    /// <summary>
    /// Internal (not for external use) The data is a conic benchmark formatted file.
    /// </summary>
    cb=7,
    /// <summary>
    /// TASK Json format (since v11).
    /// </summary>
    json_task=8

  };

}
