namespace evnerel.fusion
{
    public partial class Parameters
    {
        /// <summary>
        /// Dispatch is a chain of string == tests, which in C# are ordinal and case-sensitive. The
        /// first match runs its branch and returns, so a successful call makes exactly one
        /// Task_put_param call, and a rejected value makes none. For example, "numThreads" with "8"
        /// converts to 8, passes v &gt;= 0 and is forwarded. "NumThreads" matches no literal and
        /// ends at the final "Unknown parameter" throw. A null name also compares unequal to every
        /// literal, so it ends there too.
        /// </summary>
        public static void SetParameter(Model M, string name, string value)
        {
            // On/off switches go through String_to_onoffkey_value. This code relies only on a
            // negative result meaning the text was not accepted; any non-negative result is
            // forwarded unchanged as the integer setting. Every enumerated parameter below has
            // this same three-step shape: convert, test v < 0, then put.
            if (name == "autoUpdateSolInfo")
            {
                int v = String_to_onoffkey_value(value);
                // The test comes before Task_put_param, so rejected text never reaches the model.
                // The message names the parameter, which lets a caller that sets many parameters
                // in a row tell which one failed.
                if (v < 0) throw new ParameterError("Invalid value for parameter (autoUpdateSolInfo)");
                M.Task_put_param("MSK_IPAR_AUTO_UPDATE_SOL_INFO", v);
                // Each branch must return right after its put. Without the return, control would
                // fall into the remaining comparisons. None of them would match, so it would reach
                // the final "Unknown parameter" throw even though the value had already been set.
                return;
            }
            // Uses the same on/off converter as autoUpdateSolInfo, so both parameters accept
            // exactly the same words and map them to the same integers.
            if (name == "removeUnusedSolutions")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (removeUnusedSolutions)");
                M.Task_put_param("MSK_IPAR_REMOVE_UNUSED_SOLUTIONS", v);
                return;
            }
            // Uses its own converter, String_to_intpnthotstart_value, rather than the on/off one.
            // The accepted words therefore differ, even though the negative-means-rejected rule is
            // the same.
            if (name == "intpntHotstart")
            {
                int v = String_to_intpnthotstart_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (intpntHotstart)");
                M.Task_put_param("MSK_IPAR_INTPNT_HOTSTART", v);
                return;
            }
            // Integer parameters share a try/catch shape. ToInt converts the text, a range test
            // guards the put, and any ValueConversionError from the conversion is replaced by a
            // ParameterError. A range failure produces a ParameterError with the identical
            // message, so callers handle a single exception type either way. Here the only bound
            // is v >= 0: "0" and "16" are forwarded, while "-1" converts fine but is rejected.
            if (name == "numThreads")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    // The range failure is thrown from inside the try block. The catch clause
                    // names only ValueConversionError, and this failure already carries the
                    // parameter's message.
                    if (v >= 0) M.Task_put_param("MSK_IPAR_NUM_THREADS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (numThreads)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (numThreads)");
                }
                // The return sits after the try/catch, so it is reached only when nothing escaped,
                // which means only after Task_put_param has run.
                return;
            }
            // Bounded on both sides, 0 through 1000000000 inclusive. Worked case: "1000000000"
            // passes both tests. If ToInt yields 1000000001, which still fits in an int, the upper
            // test fails and ParameterError is thrown.
            if (name == "mtSpincount")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0 && v <= 1000000000) M.Task_put_param("MSK_IPAR_MT_SPINCOUNT", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mtSpincount)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mtSpincount)");
                }
                return;
            }
            // String_to_optimizertype_value is shared with mioRootOptimizer and mioNodeOptimizer
            // further down. Any text accepted here is accepted there and yields the same integer,
            // so changing that converter changes all three parameters.
            if (name == "optimizer")
            {
                int v = String_to_optimizertype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (optimizer)");
                M.Task_put_param("MSK_IPAR_OPTIMIZER", v);
                return;
            }
            // Precision text is mapped by String_to_simprecision_value. Only its sign matters to
            // this method; a value of zero or above is forwarded as is.
            if (name == "simPrecision")
            {
                int v = String_to_simprecision_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simPrecision)");
                M.Task_put_param("MSK_IPAR_SIM_PRECISION", v);
                return;
            }
            // Another on/off switch. A text that the on/off converter rejects throws here without
            // touching the model.
            if (name == "simSolutionRefinement")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simSolutionRefinement)");
                M.Task_put_param("MSK_IPAR_SIM_SOLUTION_REFINEMENT", v);
                return;
            }
            // Bounded only below by 0. A value of 0 is in range and is forwarded; this method
            // gives it no special meaning.
            if (name == "biMaxIterations")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_BI_MAX_ITERATIONS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (biMaxIterations)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (biMaxIterations)");
                }
                return;
            }
            // Same non-negative integer rule as numThreads. "30" is forwarded and "-30" is
            // rejected with this parameter's message.
            if (name == "licenseTrhExpiryWrn")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LICENSE_TRH_EXPIRY_WRN", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (licenseTrhExpiryWrn)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (licenseTrhExpiryWrn)");
                }
                return;
            }
            // Non-negative integer. Both the conversion failure and the negative case report
            // "logCutSecondOpt" in the message.
            if (name == "logCutSecondOpt")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_CUT_SECOND_OPT", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logCutSecondOpt)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logCutSecondOpt)");
                }
                return;
            }
            // On/off switch handled exactly like the others; a negative converter result is the
            // only rejection path.
            if (name == "logLocalInfo")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (logLocalInfo)");
                M.Task_put_param("MSK_IPAR_LOG_LOCAL_INFO", v);
                return;
            }
            // The logging-level integers (logBi here, and logIntpnt, logPresolve, logSim, logMio
            // and others below) all accept any value of 0 or more. This method sets no upper limit
            // for them.
            if (name == "logBi")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_BI", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logBi)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logBi)");
                }
                return;
            }
            // Paired with logBi but set independently. Setting one never changes the other, and
            // each call handles only a single name.
            if (name == "logBiFreq")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_BI_FREQ", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logBiFreq)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logBiFreq)");
                }
                return;
            }
            // Starting-point text is mapped by String_to_startpointtype_value, which this method
            // uses only for this parameter.
            if (name == "intpntStartingPoint")
            {
                int v = String_to_startpointtype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (intpntStartingPoint)");
                M.Task_put_param("MSK_IPAR_INTPNT_STARTING_POINT", v);
                return;
            }
            // On/off switch. Its value passes the same v < 0 test as the others before reaching
            // the model.
            if (name == "intpntNotInUse")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (intpntNotInUse)");
                M.Task_put_param("MSK_IPAR_INTPNT_NOT_IN_USE", v);
                return;
            }
            // String_to_scalingtype_value is shared with simScaling further down. simScalingMethod
            // uses a different converter, String_to_scalingmethod_value, so the two sim scaling
            // parameters accept different words.
            if (name == "intpntScaling")
            {
                int v = String_to_scalingtype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (intpntScaling)");
                M.Task_put_param("MSK_IPAR_INTPNT_SCALING", v);
                return;
            }
            // Solve-form text is mapped by String_to_solveform_value; a negative result rejects
            // it.
            if (name == "solveForm")
            {
                int v = String_to_solveform_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (solveForm)");
                M.Task_put_param("MSK_IPAR_SOLVE_FORM", v);
                return;
            }
            // Non-negative logging level, as with logBi: "0" and "10" are forwarded, and "-1"
            // throws.
            if (name == "logIntpnt")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_INTPNT", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logIntpnt)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logIntpnt)");
                }
                return;
            }
            // Iteration limit bounded only below by 0. No upper bound is applied here beyond what
            // ToInt can return.
            if (name == "intpntMaxIterations")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_INTPNT_MAX_ITERATIONS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntMaxIterations)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntMaxIterations)");
                }
                return;
            }
            // Non-negative integer, with the same try/catch shape as the other integer parameters.
            if (name == "intpntOffColTrh")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_INTPNT_OFF_COL_TRH", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntOffColTrh)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntOffColTrh)");
                }
                return;
            }
            // Ordering text is mapped by String_to_orderingtype_value before being stored as an
            // integer.
            if (name == "intpntOrderMethod")
            {
                int v = String_to_orderingtype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (intpntOrderMethod)");
                M.Task_put_param("MSK_IPAR_INTPNT_ORDER_METHOD", v);
                return;
            }
            // Non-negative integer count. A value of 0 is accepted.
            if (name == "intpntOrderGpNumSeeds")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_INTPNT_ORDER_GP_NUM_SEEDS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntOrderGpNumSeeds)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntOrderGpNumSeeds)");
                }
                return;
            }
            // On/off switch using the shared converter.
            if (name == "requestIntpnt")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (requestIntpnt)");
                M.Task_put_param("MSK_IPAR_REQUEST_INTPNT", v);
                return;
            }
            // Mapped by String_to_basindtype_value, which this method uses only for this
            // parameter.
            if (name == "intpntBasis")
            {
                int v = String_to_basindtype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (intpntBasis)");
                M.Task_put_param("MSK_IPAR_INTPNT_BASIS", v);
                return;
            }
            // The two bi-ignore switches use the on/off converter and are set independently of
            // biMaxIterations.
            if (name == "biIgnoreMaxIter")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (biIgnoreMaxIter)");
                M.Task_put_param("MSK_IPAR_BI_IGNORE_MAX_ITER", v);
                return;
            }
            // On/off switch, handled like biIgnoreMaxIter.
            if (name == "biIgnoreNumError")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (biIgnoreNumError)");
                M.Task_put_param("MSK_IPAR_BI_IGNORE_NUM_ERROR", v);
                return;
            }
            // On/off switch using the shared converter.
            if (name == "concurrentDeterministic")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (concurrentDeterministic)");
                M.Task_put_param("MSK_IPAR_CONCURRENT_DETERMINISTIC", v);
                return;
            }
            // The lower bound here is -1, not 0, so "-1" is forwarded while "-2" throws. The same
            // -1 floor is used by the mioRins, mioRens, mioCrossover and mioOptFace node limits
            // further down. This method assigns -1 no meaning of its own.
            if (name == "intpntMaxNumCor")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1) M.Task_put_param("MSK_IPAR_INTPNT_MAX_NUM_COR", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntMaxNumCor)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntMaxNumCor)");
                }
                return;
            }
            // Mapped by String_to_presolvemode_value; a negative result rejects the text.
            if (name == "presolveUse")
            {
                int v = String_to_presolvemode_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (presolveUse)");
                M.Task_put_param("MSK_IPAR_PRESOLVE_USE", v);
                return;
            }
            // Non-negative logging level.
            if (name == "logPresolve")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_PRESOLVE", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logPresolve)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logPresolve)");
                }
                return;
            }
            // Both lindep switches below use the on/off converter; each is set by its own name
            // only.
            if (name == "presolveLindepUse")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (presolveLindepUse)");
                M.Task_put_param("MSK_IPAR_PRESOLVE_LINDEP_USE", v);
                return;
            }
            // On/off switch, independent of presolveLindepUse.
            if (name == "presolveLindepNew")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (presolveLindepNew)");
                M.Task_put_param("MSK_IPAR_PRESOLVE_LINDEP_NEW", v);
                return;
            }
            // This integer branch has no range test. Any int that ToInt returns is forwarded,
            // negatives included, so only a ValueConversionError can make it throw. The same
            // unchecked shape is used by presolveEliminatorMaxNumTries, presolveEliminatorMaxFill,
            // logMioFreq, mioMaxNumRelaxs, mioMaxNumBranches, mioMaxNumSolutions,
            // mioHeuristicLevel and the two presolveLindep work thresholds.
            if (name == "presolveMaxNumPass")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    M.Task_put_param("MSK_IPAR_PRESOLVE_MAX_NUM_PASS", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveMaxNumPass)");
                }
                return;
            }
            // Unchecked integer. "-1" and "1000" are both forwarded unchanged.
            if (name == "presolveEliminatorMaxNumTries")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    M.Task_put_param("MSK_IPAR_PRESOLVE_ELIMINATOR_MAX_NUM_TRIES", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveEliminatorMaxNumTries)");
                }
                return;
            }
            // Unchecked integer, like presolveMaxNumPass.
            if (name == "presolveEliminatorMaxFill")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    M.Task_put_param("MSK_IPAR_PRESOLVE_ELIMINATOR_MAX_FILL", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveEliminatorMaxFill)");
                }
                return;
            }
            // Mapped by String_to_foldingmode_value before being stored as an integer.
            if (name == "foldingUse")
            {
                int v = String_to_foldingmode_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (foldingUse)");
                M.Task_put_param("MSK_IPAR_FOLDING_USE", v);
                return;
            }
            // Mapped by String_to_fixingmethod_value; a negative result is the only rejection.
            if (name == "fixingMethod")
            {
                int v = String_to_fixingmethod_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (fixingMethod)");
                M.Task_put_param("MSK_IPAR_FIXING_METHOD", v);
                return;
            }
            // Non-negative integer. The same bound applies to simDualCrash further down.
            if (name == "simPrimalCrash")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_SIM_PRIMAL_CRASH", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simPrimalCrash)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simPrimalCrash)");
                }
                return;
            }
            // Non-negative logging level.
            if (name == "logConcurrent")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_CONCURRENT", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logConcurrent)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logConcurrent)");
                }
                return;
            }
            // Non-negative logging level, set separately from logSimFreq.
            if (name == "logSim")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_SIM", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logSim)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logSim)");
                }
                return;
            }
            // Non-negative integer, independent of the double-valued logSimFreqTicks further down.
            if (name == "logSimFreq")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_SIM_FREQ", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logSimFreq)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logSimFreq)");
                }
                return;
            }
            // Bounded 0 through 100 inclusive: "100" is forwarded and "101" throws.
            // simDualRestrictSelection uses the same bounds.
            if (name == "simPrimalRestrictSelection")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0 && v <= 100) M.Task_put_param("MSK_IPAR_SIM_PRIMAL_RESTRICT_SELECTION", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simPrimalRestrictSelection)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simPrimalRestrictSelection)");
                }
                return;
            }
            // String_to_simseltype_value is shared with simDualSelection, so the primal and dual
            // selection parameters accept the same words.
            if (name == "simPrimalSelection")
            {
                int v = String_to_simseltype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simPrimalSelection)");
                M.Task_put_param("MSK_IPAR_SIM_PRIMAL_SELECTION", v);
                return;
            }
            // Same 0 to 100 inclusive range as simPrimalRestrictSelection. "0" passes and "-5"
            // throws.
            if (name == "simDualRestrictSelection")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0 && v <= 100) M.Task_put_param("MSK_IPAR_SIM_DUAL_RESTRICT_SELECTION", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simDualRestrictSelection)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simDualRestrictSelection)");
                }
                return;
            }
            // Uses the same selection converter as simPrimalSelection, but stores under its own
            // key.
            if (name == "simDualSelection")
            {
                int v = String_to_simseltype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simDualSelection)");
                M.Task_put_param("MSK_IPAR_SIM_DUAL_SELECTION", v);
                return;
            }
            // Non-negative iteration limit.
            if (name == "simMaxIterations")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_SIM_MAX_ITERATIONS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simMaxIterations)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simMaxIterations)");
                }
                return;
            }
            // On/off switch, separate from simHotstart, which has its own converter further down.
            if (name == "simHotstartLu")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simHotstartLu)");
                M.Task_put_param("MSK_IPAR_SIM_HOTSTART_LU", v);
                return;
            }
            // Non-negative integer. A value of 0 is accepted and forwarded as is.
            if (name == "simRefactorFreq")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_SIM_REFACTOR_FREQ", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simRefactorFreq)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simRefactorFreq)");
                }
                return;
            }
            // Bounded 0 through 32749 inclusive. "32749" is forwarded and "32750" throws. This
            // differs from mioSeed, which has no upper bound in this method.
            if (name == "simSeed")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0 && v <= 32749) M.Task_put_param("MSK_IPAR_SIM_SEED", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simSeed)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simSeed)");
                }
                return;
            }
            // Mapped by String_to_miomode_value.
            if (name == "mioMode")
            {
                int v = String_to_miomode_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioMode)");
                M.Task_put_param("MSK_IPAR_MIO_MODE", v);
                return;
            }
            // Non-negative logging level. Its companion logMioFreq, by contrast, is unchecked.
            if (name == "logMio")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_MIO", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logMio)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logMio)");
                }
                return;
            }
            // Unchecked integer. Negative values such as "-1" reach the model unchanged.
            if (name == "logMioFreq")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    M.Task_put_param("MSK_IPAR_LOG_MIO_FREQ", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logMioFreq)");
                }
                return;
            }
            // Unchecked integer limit; only a conversion failure throws.
            if (name == "mioMaxNumRelaxs")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_RELAXS", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioMaxNumRelaxs)");
                }
                return;
            }
            // Unchecked integer limit, like mioMaxNumRelaxs.
            if (name == "mioMaxNumBranches")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_BRANCHES", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioMaxNumBranches)");
                }
                return;
            }
            // Non-negative integer, unlike the neighbouring mioMaxNum limits, which are unchecked.
            if (name == "mioMaxNumRestarts")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_RESTARTS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioMaxNumRestarts)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioMaxNumRestarts)");
                }
                return;
            }
            // Non-negative integer.
            if (name == "mioMaxNumRootCutRounds")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_ROOT_CUT_ROUNDS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioMaxNumRootCutRounds)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioMaxNumRootCutRounds)");
                }
                return;
            }
            // Unchecked integer limit.
            if (name == "mioMaxNumSolutions")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_SOLUTIONS", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioMaxNumSolutions)");
                }
                return;
            }
            // Mapped by String_to_mionodeseltype_value.
            if (name == "mioNodeSelection")
            {
                int v = String_to_mionodeseltype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioNodeSelection)");
                M.Task_put_param("MSK_IPAR_MIO_NODE_SELECTION", v);
                return;
            }
            // Mapped by String_to_miovarseltype_value, a different converter from the
            // node-selection one just above.
            if (name == "mioVarSelection")
            {
                int v = String_to_miovarseltype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioVarSelection)");
                M.Task_put_param("MSK_IPAR_MIO_VAR_SELECTION", v);
                return;
            }
            // Non-negative integer.
            if (name == "mioMinRel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_MIO_MIN_REL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioMinRel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioMinRel)");
                }
                return;
            }
            // Unchecked integer. Any level ToInt returns is forwarded, unlike the bounded mio
            // levels that follow.
            if (name == "mioHeuristicLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    M.Task_put_param("MSK_IPAR_MIO_HEURISTIC_LEVEL", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioHeuristicLevel)");
                }
                return;
            }
            // Accepts exactly the five values -1, 0, 1, 2 and 3. "4" converts but fails v <= 3 and
            // throws.
            if (name == "mioProbingLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1 && v <= 3) M.Task_put_param("MSK_IPAR_MIO_PROBING_LEVEL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioProbingLevel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioProbingLevel)");
                }
                return;
            }
            // Range -1 through 4 inclusive, one wider at the top than mioProbingLevel.
            if (name == "mioSymmetryLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1 && v <= 4) M.Task_put_param("MSK_IPAR_MIO_SYMMETRY_LEVEL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioSymmetryLevel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioSymmetryLevel)");
                }
                return;
            }
            // Range -1 through 2 inclusive. mioConflictAnalysisLevel, mioVbDetectionLevel and
            // mioFeaspumpLevel use the same range.
            if (name == "mioDualRayAnalysisLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1 && v <= 2) M.Task_put_param("MSK_IPAR_MIO_DUAL_RAY_ANALYSIS_LEVEL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioDualRayAnalysisLevel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioDualRayAnalysisLevel)");
                }
                return;
            }
            // Range -1 through 2 inclusive: "2" passes, "3" throws.
            if (name == "mioConflictAnalysisLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1 && v <= 2) M.Task_put_param("MSK_IPAR_MIO_CONFLICT_ANALYSIS_LEVEL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioConflictAnalysisLevel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioConflictAnalysisLevel)");
                }
                return;
            }
            // On/off switch using the shared converter.
            if (name == "mioPresolveAggregatorUse")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioPresolveAggregatorUse)");
                M.Task_put_param("MSK_IPAR_MIO_PRESOLVE_AGGREGATOR_USE", v);
                return;
            }
            // Range 0 through 2. Unlike the mio levels above, -1 is rejected here.
            if (name == "mioNumericalEmphasisLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0 && v <= 2) M.Task_put_param("MSK_IPAR_MIO_NUMERICAL_EMPHASIS_LEVEL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioNumericalEmphasisLevel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioNumericalEmphasisLevel)");
                }
                return;
            }
            // Accepts only 0 and 1. "2" and "-1" both throw.
            if (name == "mioMemoryEmphasisLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0 && v <= 1) M.Task_put_param("MSK_IPAR_MIO_MEMORY_EMPHASIS_LEVEL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioMemoryEmphasisLevel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioMemoryEmphasisLevel)");
                }
                return;
            }
            // Accepts -1, 0 and 1 only.
            if (name == "mioCutSelectionLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1 && v <= 1) M.Task_put_param("MSK_IPAR_MIO_CUT_SELECTION_LEVEL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioCutSelectionLevel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioCutSelectionLevel)");
                }
                return;
            }
            // Range -1 through 2 inclusive.
            if (name == "mioVbDetectionLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1 && v <= 2) M.Task_put_param("MSK_IPAR_MIO_VB_DETECTION_LEVEL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioVbDetectionLevel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioVbDetectionLevel)");
                }
                return;
            }
            // Mapped by String_to_branchdir_value.
            if (name == "mioBranchDir")
            {
                int v = String_to_branchdir_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioBranchDir)");
                M.Task_put_param("MSK_IPAR_MIO_BRANCH_DIR", v);
                return;
            }
            // Shares the optimizer converter with optimizer and mioNodeOptimizer but writes a
            // separate key.
            if (name == "mioRootOptimizer")
            {
                int v = String_to_optimizertype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioRootOptimizer)");
                M.Task_put_param("MSK_IPAR_MIO_ROOT_OPTIMIZER", v);
                return;
            }
            // Same optimizer converter, stored under the node-optimizer key.
            if (name == "mioNodeOptimizer")
            {
                int v = String_to_optimizertype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioNodeOptimizer)");
                M.Task_put_param("MSK_IPAR_MIO_NODE_OPTIMIZER", v);
                return;
            }
            // On/off switch.
            if (name == "mioPerspectiveReformulate")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioPerspectiveReformulate)");
                M.Task_put_param("MSK_IPAR_MIO_PERSPECTIVE_REFORMULATE", v);
                return;
            }
            // On/off switch.
            if (name == "mioPropagateObjectiveConstraint")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioPropagateObjectiveConstraint)");
                M.Task_put_param("MSK_IPAR_MIO_PROPAGATE_OBJECTIVE_CONSTRAINT", v);
                return;
            }
            // Non-negative with no upper bound, in contrast to simSeed's 0 to 32749 limit.
            if (name == "mioSeed")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_MIO_SEED", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioSeed)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioSeed)");
                }
                return;
            }
            // On/off switch.
            if (name == "mioConicOuterApproximation")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioConicOuterApproximation)");
                M.Task_put_param("MSK_IPAR_MIO_CONIC_OUTER_APPROXIMATION", v);
                return;
            }
            // Mapped by String_to_miqcqoreformmethod_value.
            if (name == "mioQcqoReformulationMethod")
            {
                int v = String_to_miqcqoreformmethod_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioQcqoReformulationMethod)");
                M.Task_put_param("MSK_IPAR_MIO_QCQO_REFORMULATION_METHOD", v);
                return;
            }
            // Mapped by String_to_miodatapermmethod_value.
            if (name == "mioDataPermutationMethod")
            {
                int v = String_to_miodatapermmethod_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioDataPermutationMethod)");
                M.Task_put_param("MSK_IPAR_MIO_DATA_PERMUTATION_METHOD", v);
                return;
            }
            // Mapped by String_to_mpsformat_value.
            if (name == "writeMpsFormat")
            {
                int v = String_to_mpsformat_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (writeMpsFormat)");
                M.Task_put_param("MSK_IPAR_WRITE_MPS_FORMAT", v);
                return;
            }
            // Floor of 40 with no upper bound. "39" throws and "40" or "200" are forwarded.
            if (name == "writeLpLineWidth")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 40) M.Task_put_param("MSK_IPAR_WRITE_LP_LINE_WIDTH", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (writeLpLineWidth)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (writeLpLineWidth)");
                }
                return;
            }
            // The three write switches below use the on/off converter.
            if (name == "writeLpFullObj")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (writeLpFullObj)");
                M.Task_put_param("MSK_IPAR_WRITE_LP_FULL_OBJ", v);
                return;
            }
            // On/off switch.
            if (name == "writeLpIgnoreFreeConstraints")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (writeLpIgnoreFreeConstraints)");
                M.Task_put_param("MSK_IPAR_WRITE_LP_IGNORE_FREE_CONSTRAINTS", v);
                return;
            }
            // On/off switch, even though the name suggests an amount; the value is not parsed as
            // an integer here.
            if (name == "writeJsonIndentation")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (writeJsonIndentation)");
                M.Task_put_param("MSK_IPAR_WRITE_JSON_INDENTATION", v);
                return;
            }
            // On/off switch.
            if (name == "infeasReportAuto")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (infeasReportAuto)");
                M.Task_put_param("MSK_IPAR_INFEAS_REPORT_AUTO", v);
                return;
            }
            // The license switches below all use the on/off converter.
            if (name == "licenseWait")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (licenseWait)");
                M.Task_put_param("MSK_IPAR_LICENSE_WAIT", v);
                return;
            }
            // On/off switch.
            if (name == "licenseSuppressExpireWrns")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (licenseSuppressExpireWrns)");
                M.Task_put_param("MSK_IPAR_LICENSE_SUPPRESS_EXPIRE_WRNS", v);
                return;
            }
            // Range 0 through 1000000 inclusive. "1000000" passes and "1000001" throws.
            if (name == "licensePauseTime")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0 && v <= 1000000) M.Task_put_param("MSK_IPAR_LICENSE_PAUSE_TIME", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (licensePauseTime)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (licensePauseTime)");
                }
                return;
            }
            // On/off switch.
            if (name == "licenseDebug")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (licenseDebug)");
                M.Task_put_param("MSK_IPAR_LICENSE_DEBUG", v);
                return;
            }
            // Non-negative integer. The log, logExpand, logFile and logOrder branches all share
            // this bound.
            if (name == "log")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (log)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (log)");
                }
                return;
            }
            // Non-negative integer.
            if (name == "logExpand")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_EXPAND", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logExpand)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logExpand)");
                }
                return;
            }
            // Non-negative integer; despite the name, the value is parsed as an int, not taken as
            // a path string.
            if (name == "logFile")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_FILE", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logFile)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logFile)");
                }
                return;
            }
            // Non-negative integer.
            if (name == "logOrder")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_LOG_ORDER", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logOrder)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logOrder)");
                }
                return;
            }
            // Shares String_to_scalingtype_value with intpntScaling.
            if (name == "simScaling")
            {
                int v = String_to_scalingtype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simScaling)");
                M.Task_put_param("MSK_IPAR_SIM_SCALING", v);
                return;
            }
            // Mapped by String_to_scalingmethod_value, distinct from the scaling-type converter
            // above.
            if (name == "simScalingMethod")
            {
                int v = String_to_scalingmethod_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simScalingMethod)");
                M.Task_put_param("MSK_IPAR_SIM_SCALING_METHOD", v);
                return;
            }
            // Range 0 through 10 inclusive, shared with simDualPhaseoneMethod. "10" passes and
            // "11" throws.
            if (name == "simPrimalPhaseoneMethod")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0 && v <= 10) M.Task_put_param("MSK_IPAR_SIM_PRIMAL_PHASEONE_METHOD", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simPrimalPhaseoneMethod)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simPrimalPhaseoneMethod)");
                }
                return;
            }
            // Same 0 to 10 range as the primal phase-one parameter.
            if (name == "simDualPhaseoneMethod")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0 && v <= 10) M.Task_put_param("MSK_IPAR_SIM_DUAL_PHASEONE_METHOD", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simDualPhaseoneMethod)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simDualPhaseoneMethod)");
                }
                return;
            }
            // Non-negative integer.
            if (name == "simMaxNumSetbacks")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_SIM_MAX_NUM_SETBACKS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simMaxNumSetbacks)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simMaxNumSetbacks)");
                }
                return;
            }
            // Uses String_to_simhotstart_value, not the intpnt hot-start converter, so the two
            // hotstart parameters accept different words.
            if (name == "simHotstart")
            {
                int v = String_to_simhotstart_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simHotstart)");
                M.Task_put_param("MSK_IPAR_SIM_HOTSTART", v);
                return;
            }
            // On/off switch.
            if (name == "simBasisFactorUse")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simBasisFactorUse)");
                M.Task_put_param("MSK_IPAR_SIM_BASIS_FACTOR_USE", v);
                return;
            }
            // On/off switch.
            if (name == "simPrecisionBoost")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simPrecisionBoost)");
                M.Task_put_param("MSK_IPAR_SIM_PRECISION_BOOST", v);
                return;
            }
            // On/off switch.
            if (name == "simCache")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simCache)");
                M.Task_put_param("MSK_IPAR_SIM_CACHE", v);
                return;
            }
            // Mapped by String_to_simdegen_value.
            if (name == "simDegen")
            {
                int v = String_to_simdegen_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simDegen)");
                M.Task_put_param("MSK_IPAR_SIM_DEGEN", v);
                return;
            }
            // Non-negative integer, same bound as simPrimalCrash.
            if (name == "simDualCrash")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= 0) M.Task_put_param("MSK_IPAR_SIM_DUAL_CRASH", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simDualCrash)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simDualCrash)");
                }
                return;
            }
            // The three ptf switches below use the on/off converter.
            if (name == "ptfWriteSolutions")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (ptfWriteSolutions)");
                M.Task_put_param("MSK_IPAR_PTF_WRITE_SOLUTIONS", v);
                return;
            }
            // On/off switch.
            if (name == "ptfWriteParameters")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (ptfWriteParameters)");
                M.Task_put_param("MSK_IPAR_PTF_WRITE_PARAMETERS", v);
                return;
            }
            // On/off switch.
            if (name == "ptfWriteSinglePsdTerms")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (ptfWriteSinglePsdTerms)");
                M.Task_put_param("MSK_IPAR_PTF_WRITE_SINGLE_PSD_TERMS", v);
                return;
            }
            // The mio cut switches below all use the on/off converter and are set one name at a
            // time.
            if (name == "mioCutCmir")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioCutCmir)");
                M.Task_put_param("MSK_IPAR_MIO_CUT_CMIR", v);
                return;
            }
            // On/off switch.
            if (name == "mioCutClique")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioCutClique)");
                M.Task_put_param("MSK_IPAR_MIO_CUT_CLIQUE", v);
                return;
            }
            // On/off switch.
            if (name == "mioCutImpliedBound")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioCutImpliedBound)");
                M.Task_put_param("MSK_IPAR_MIO_CUT_IMPLIED_BOUND", v);
                return;
            }
            // On/off switch.
            if (name == "mioCutKnapsackCover")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioCutKnapsackCover)");
                M.Task_put_param("MSK_IPAR_MIO_CUT_KNAPSACK_COVER", v);
                return;
            }
            // On/off switch.
            if (name == "mioCutGmi")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioCutGmi)");
                M.Task_put_param("MSK_IPAR_MIO_CUT_GMI", v);
                return;
            }
            // On/off switch.
            if (name == "mioCutLipro")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioCutLipro)");
                M.Task_put_param("MSK_IPAR_MIO_CUT_LIPRO", v);
                return;
            }
            // On/off switch.
            if (name == "mioConstructSol")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (mioConstructSol)");
                M.Task_put_param("MSK_IPAR_MIO_CONSTRUCT_SOL", v);
                return;
            }
            // Unchecked integer; any converted value, negative included, is forwarded.
            if (name == "presolveLindepRelWorkTrh")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    M.Task_put_param("MSK_IPAR_PRESOLVE_LINDEP_REL_WORK_TRH", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveLindepRelWorkTrh)");
                }
                return;
            }
            // Unchecked integer, like presolveLindepRelWorkTrh.
            if (name == "presolveLindepAbsWorkTrh")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    M.Task_put_param("MSK_IPAR_PRESOLVE_LINDEP_ABS_WORK_TRH", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveLindepAbsWorkTrh)");
                }
                return;
            }
            // On/off switch.
            if (name == "cacheLicense")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (cacheLicense)");
                M.Task_put_param("MSK_IPAR_CACHE_LICENSE", v);
                return;
            }
            // On/off switch.
            if (name == "intpntRegularizationUse")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (intpntRegularizationUse)");
                M.Task_put_param("MSK_IPAR_INTPNT_REGULARIZATION_USE", v);
                return;
            }
            // On/off switch.
            if (name == "simSwitchOptimizer")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (simSwitchOptimizer)");
                M.Task_put_param("MSK_IPAR_SIM_SWITCH_OPTIMIZER", v);
                return;
            }
            // On/off switch.
            if (name == "autoSortABeforeOpt")
            {
                int v = String_to_onoffkey_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (autoSortABeforeOpt)");
                M.Task_put_param("MSK_IPAR_AUTO_SORT_A_BEFORE_OPT", v);
                return;
            }
            // Floor of -1, as with intpntMaxNumCor: "-1" passes and "-2" throws.
            if (name == "mioRinsMaxNodes")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1) M.Task_put_param("MSK_IPAR_MIO_RINS_MAX_NODES", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioRinsMaxNodes)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioRinsMaxNodes)");
                }
                return;
            }
            // Floor of -1.
            if (name == "mioRensMaxNodes")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1) M.Task_put_param("MSK_IPAR_MIO_RENS_MAX_NODES", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioRensMaxNodes)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioRensMaxNodes)");
                }
                return;
            }
            // Floor of -1.
            if (name == "mioCrossoverMaxNodes")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1) M.Task_put_param("MSK_IPAR_MIO_CROSSOVER_MAX_NODES", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioCrossoverMaxNodes)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioCrossoverMaxNodes)");
                }
                return;
            }
            // Floor of -1.
            if (name == "mioOptFaceMaxNodes")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1) M.Task_put_param("MSK_IPAR_MIO_OPT_FACE_MAX_NODES", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioOptFaceMaxNodes)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioOptFaceMaxNodes)");
                }
                return;
            }
            // Range -1 through 2 inclusive.
            if (name == "mioFeaspumpLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1 && v <= 2) M.Task_put_param("MSK_IPAR_MIO_FEASPUMP_LEVEL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioFeaspumpLevel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioFeaspumpLevel)");
                }
                return;
            }
            // Range -1 through 3 inclusive, matching mioProbingLevel.
            if (name == "mioIndependentBlockLevel")
            {
                try
                {
                    int v = evnerel.fusion.Utils.Tools.ToInt(value);
                    if (v >= -1 && v <= 3) M.Task_put_param("MSK_IPAR_MIO_INDEPENDENT_BLOCK_LEVEL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioIndependentBlockLevel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioIndependentBlockLevel)");
                }
                return;
            }
            // Mapped by String_to_compresstype_value. This is the last integer parameter;
            // double-valued ones follow.
            if (name == "remoteUseCompression")
            {
                int v = String_to_compresstype_value(value);
                if (v < 0) throw new ParameterError("Invalid value for parameter (remoteUseCompression)");
                M.Task_put_param("MSK_IPAR_REMOTE_USE_COMPRESSION", v);
                return;
            }
            if (name == "semidefiniteTolApprox")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1e-15) M.Task_put_param("MSK_DPAR_SEMIDEFINITE_TOL_APPROX", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (semidefiniteTolApprox)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (semidefiniteTolApprox)");
                }
                return;
            }
            if (name == "optimizerMaxTime")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    M.Task_put_param("MSK_DPAR_OPTIMIZER_MAX_TIME", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (optimizerMaxTime)");
                }
                return;
            }
            // Floor of -1.0 with no upper bound. -1.0 passes and -1.5 throws.
            if (name == "logSimFreqTicks")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= -1.0) M.Task_put_param("MSK_DPAR_LOG_SIM_FREQ_TICKS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (logSimFreqTicks)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (logSimFreqTicks)");
                }
                return;
            }
            // Floor of -1.0, same as logSimFreqTicks.
            if (name == "heartbeatSimFreqTicks")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= -1.0) M.Task_put_param("MSK_DPAR_HEARTBEAT_SIM_FREQ_TICKS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (heartbeatSimFreqTicks)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (heartbeatSimFreqTicks)");
                }
                return;
            }
            // Unchecked double, like optimizerMaxTime.
            if (name == "optimizerMaxTicks")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    M.Task_put_param("MSK_DPAR_OPTIMIZER_MAX_TICKS", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (optimizerMaxTicks)");
                }
                return;
            }
            // Unchecked double. Lower and upper objective cuts are set independently, and this
            // method never compares them with each other.
            if (name == "lowerObjCut")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    M.Task_put_param("MSK_DPAR_LOWER_OBJ_CUT", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (lowerObjCut)");
                }
                return;
            }
            // Unchecked double, set independently of lowerObjCut.
            if (name == "upperObjCut")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    M.Task_put_param("MSK_DPAR_UPPER_OBJ_CUT", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (upperObjCut)");
                }
                return;
            }
            // Unchecked double.
            if (name == "upperObjCutFiniteTrh")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    M.Task_put_param("MSK_DPAR_UPPER_OBJ_CUT_FINITE_TRH", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (upperObjCutFiniteTrh)");
                }
                return;
            }
            // Unchecked double.
            if (name == "lowerObjCutFiniteTrh")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    M.Task_put_param("MSK_DPAR_LOWER_OBJ_CUT_FINITE_TRH", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (lowerObjCutFiniteTrh)");
                }
                return;
            }
            // Floor of 1e-14, so zero is rejected; 1e-14 itself passes.
            if (name == "intpntTolRelGap")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1e-14) M.Task_put_param("MSK_DPAR_INTPNT_TOL_REL_GAP", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolRelGap)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolRelGap)");
                }
                return;
            }
            // Range 0 through 1.0, inclusive at both ends: 0 and 1 pass, and 1.5 throws.
            if (name == "intpntTolStepSize")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0 && v <= 1.0) M.Task_put_param("MSK_DPAR_INTPNT_TOL_STEP_SIZE", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolStepSize)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolStepSize)");
                }
                return;
            }
            // Range 1e-06 through 0.999999, so both 0 and 1.0 are rejected.
            if (name == "simLuTolRelPiv")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1e-06 && v <= 0.999999) M.Task_put_param("MSK_DPAR_SIM_LU_TOL_REL_PIV", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simLuTolRelPiv)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simLuTolRelPiv)");
                }
                return;
            }
            // Range 0.0001 through 0.999999. 0.00005 throws, and so does 1.0.
            if (name == "intpntTolRelStep")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0.0001 && v <= 0.999999) M.Task_put_param("MSK_DPAR_INTPNT_TOL_REL_STEP", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolRelStep)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolRelStep)");
                }
                return;
            }
            // Range 0 through 0.9999. 1.0 throws.
            if (name == "intpntTolPath")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0 && v <= 0.9999) M.Task_put_param("MSK_DPAR_INTPNT_TOL_PATH", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolPath)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolPath)");
                }
                return;
            }
            // Floor of 0 with no upper bound. This differs from intpntCoTolPfeas, which is capped
            // at 1.0.
            if (name == "intpntTolPfeas")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_INTPNT_TOL_PFEAS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolPfeas)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolPfeas)");
                }
                return;
            }
            // Floor of 0 with no upper bound.
            if (name == "intpntTolDfeas")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_INTPNT_TOL_DFEAS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolDfeas)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolDfeas)");
                }
                return;
            }
            // Range 0 through 1.0 inclusive.
            if (name == "intpntTolMuRed")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0 && v <= 1.0) M.Task_put_param("MSK_DPAR_INTPNT_TOL_MU_RED", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolMuRed)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolMuRed)");
                }
                return;
            }
            // Floor of 1.0: 0.5 throws and 1.0 passes.
            if (name == "intpntTolNearRel")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1.0) M.Task_put_param("MSK_DPAR_INTPNT_TOL_NEAR_REL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolNearRel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolNearRel)");
                }
                return;
            }
            // Range 0 through 1.0 inclusive.
            if (name == "intpntTolInfeas")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0 && v <= 1.0) M.Task_put_param("MSK_DPAR_INTPNT_TOL_INFEAS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolInfeas)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolInfeas)");
                }
                return;
            }
            // The intpntCo tolerances below are each bounded 0 through 1.0 inclusive, except
            // intpntCoTolNearRel.
            if (name == "intpntCoTolRelGap")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0 && v <= 1.0) M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_REL_GAP", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntCoTolRelGap)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntCoTolRelGap)");
                }
                return;
            }
            // Range 0 through 1.0 inclusive.
            if (name == "intpntCoTolPfeas")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0 && v <= 1.0) M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_PFEAS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntCoTolPfeas)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntCoTolPfeas)");
                }
                return;
            }
            // Range 0 through 1.0 inclusive.
            if (name == "intpntCoTolDfeas")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0 && v <= 1.0) M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_DFEAS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntCoTolDfeas)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntCoTolDfeas)");
                }
                return;
            }
            // Range 0 through 1.0 inclusive.
            if (name == "intpntCoTolMuRed")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0 && v <= 1.0) M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_MU_RED", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntCoTolMuRed)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntCoTolMuRed)");
                }
                return;
            }
            // Floor of 1.0, the same rule as intpntTolNearRel.
            if (name == "intpntCoTolNearRel")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1.0) M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_NEAR_REL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntCoTolNearRel)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntCoTolNearRel)");
                }
                return;
            }
            // Range 0 through 1.0 inclusive.
            if (name == "intpntCoTolInfeas")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0 && v <= 1.0) M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_INFEAS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntCoTolInfeas)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntCoTolInfeas)");
                }
                return;
            }
            // Floor of 0.0001: 0.00009 throws, 0.0001 passes.
            if (name == "intpntTolPsafe")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0.0001) M.Task_put_param("MSK_DPAR_INTPNT_TOL_PSAFE", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolPsafe)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolPsafe)");
                }
                return;
            }
            // Floor of 0.0001, same as intpntTolPsafe.
            if (name == "intpntTolDsafe")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0.0001) M.Task_put_param("MSK_DPAR_INTPNT_TOL_DSAFE", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (intpntTolDsafe)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (intpntTolDsafe)");
                }
                return;
            }
            // Unchecked double.
            if (name == "mioMaxTime")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    M.Task_put_param("MSK_DPAR_MIO_MAX_TIME", v);
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioMaxTime)");
                }
                return;
            }
            // Floor of 1e-15, so zero is rejected.
            if (name == "mioRelGapConst")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1e-15) M.Task_put_param("MSK_DPAR_MIO_REL_GAP_CONST", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioRelGapConst)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioRelGapConst)");
                }
                return;
            }
            // Floor of 0, so zero itself is accepted here.
            if (name == "mioTolRelGap")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_MIO_TOL_REL_GAP", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioTolRelGap)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioTolRelGap)");
                }
                return;
            }
            // Floor of 0.
            if (name == "mioTolAbsGap")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_MIO_TOL_ABS_GAP", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioTolAbsGap)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioTolAbsGap)");
                }
                return;
            }
            // Floor of 1e-09: 1e-10 throws.
            if (name == "mioTolAbsRelaxInt")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1e-09) M.Task_put_param("MSK_DPAR_MIO_TOL_ABS_RELAX_INT", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioTolAbsRelaxInt)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioTolAbsRelaxInt)");
                }
                return;
            }
            // Floor of 0.
            if (name == "mioDjcMaxBigm")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_MIO_DJC_MAX_BIGM", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioDjcMaxBigm)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioDjcMaxBigm)");
                }
                return;
            }
            // Floor of -1.0: -1.0 passes and -2.0 throws.
            if (name == "mioCliqueTableSizeFactor")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= -1.0) M.Task_put_param("MSK_DPAR_MIO_CLIQUE_TABLE_SIZE_FACTOR", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioCliqueTableSizeFactor)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioCliqueTableSizeFactor)");
                }
                return;
            }
            // Floor of 1.0: 0.9 throws.
            if (name == "simPrecisionScalingNormal")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1.0) M.Task_put_param("MSK_DPAR_SIM_PRECISION_SCALING_NORMAL", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simPrecisionScalingNormal)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simPrecisionScalingNormal)");
                }
                return;
            }
            // Floor of 1.0.
            if (name == "simPrecisionScalingExtended")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1.0) M.Task_put_param("MSK_DPAR_SIM_PRECISION_SCALING_EXTENDED", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simPrecisionScalingExtended)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simPrecisionScalingExtended)");
                }
                return;
            }
            // Floor of 1e-09, shared with basisTolS.
            if (name == "basisTolX")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1e-09) M.Task_put_param("MSK_DPAR_BASIS_TOL_X", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (basisTolX)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (basisTolX)");
                }
                return;
            }
            // Floor of 1e-09.
            if (name == "basisTolS")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1e-09) M.Task_put_param("MSK_DPAR_BASIS_TOL_S", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (basisTolS)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (basisTolS)");
                }
                return;
            }
            // Floor of 0, looser than the 1e-09 floor on basisTolS.
            if (name == "basisRelTolS")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_BASIS_REL_TOL_S", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (basisRelTolS)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (basisRelTolS)");
                }
                return;
            }
            // The presolve tolerances below all use a floor of 0 with no upper bound.
            if (name == "presolveTolX")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_X", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (presolveTolX)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveTolX)");
                }
                return;
            }
            // Floor of 0.
            if (name == "presolveTolPrimalInfeasPerturbation")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_PRIMAL_INFEAS_PERTURBATION", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (presolveTolPrimalInfeasPerturbation)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveTolPrimalInfeasPerturbation)");
                }
                return;
            }
            // Floor of 0.
            if (name == "presolveTolDualInfeasPerturbation")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_DUAL_INFEAS_PERTURBATION", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (presolveTolDualInfeasPerturbation)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveTolDualInfeasPerturbation)");
                }
                return;
            }
            // Floor of 0.
            if (name == "presolveTolS")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_S", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (presolveTolS)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveTolS)");
                }
                return;
            }
            // Floor of 0.
            if (name == "presolveTolAbsLindep")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_ABS_LINDEP", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (presolveTolAbsLindep)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveTolAbsLindep)");
                }
                return;
            }
            // Floor of 0.
            if (name == "presolveTolRelLindep")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_REL_LINDEP", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (presolveTolRelLindep)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (presolveTolRelLindep)");
                }
                return;
            }
            // Floor of 0.
            if (name == "foldingTolEq")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0) M.Task_put_param("MSK_DPAR_FOLDING_TOL_EQ", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (foldingTolEq)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (foldingTolEq)");
                }
                return;
            }
            // Floor of 1e-12: 1e-13 throws.
            if (name == "simplexAbsTolPiv")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1e-12) M.Task_put_param("MSK_DPAR_SIMPLEX_ABS_TOL_PIV", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (simplexAbsTolPiv)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (simplexAbsTolPiv)");
                }
                return;
            }
            // Range 1e-09 through 0.001 inclusive: 0.01 throws and 0.001 passes.
            if (name == "mioTolFeas")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 1e-09 && v <= 0.001) M.Task_put_param("MSK_DPAR_MIO_TOL_FEAS", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioTolFeas)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioTolFeas)");
                }
                return;
            }
            // Range 0 through 1.0 inclusive. This is the last double parameter; string ones
            // follow.
            if (name == "mioTolRelDualBoundImprovement")
            {
                try
                {
                    double v = evnerel.fusion.Utils.Tools.ToDouble(value);
                    if (v >= 0 && v <= 1.0) M.Task_put_param("MSK_DPAR_MIO_TOL_REL_DUAL_BOUND_IMPROVEMENT", v); else throw new evnerel.fusion.ParameterError("Invalid value for parameter (mioTolRelDualBoundImprovement)");
                }
                catch (ValueConversionError)
                {
                    throw new ParameterError("Invalid value for parameter (mioTolRelDualBoundImprovement)");
                }
                return;
            }
            // String parameters skip conversion and range checks entirely and have no try/catch.
            // The text, empty or null included, goes straight to Task_put_param, so this branch
            // raises no ParameterError of its own.
            if (name == "dataFileName")
            {
                M.Task_put_param("MSK_SPAR_DATA_FILE_NAME", value);
                return;
            }
            // String passed through unchanged.
            if (name == "remoteOptserverHost")
            {
                M.Task_put_param("MSK_SPAR_REMOTE_OPTSERVER_HOST", value);
                return;
            }
            // String passed through unchanged.
            if (name == "remoteTlsCertPath")
            {
                M.Task_put_param("MSK_SPAR_REMOTE_TLS_CERT_PATH", value);
                return;
            }
            // String passed through unchanged.
            if (name == "remoteTlsCert")
            {
                M.Task_put_param("MSK_SPAR_REMOTE_TLS_CERT", value);
                return;
            }
            // Reached only when no literal matched, for example on a misspelled, differently cased
            // or null name. Unlike the value errors, the message does not include the name.
            throw new ParameterError("Unknown parameter");
        }
    }
}
