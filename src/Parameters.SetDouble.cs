/*
 * Checks a floating-point value against the rules for a named solver setting and, if it passes,
 * forwards it unchanged to the model through M.Task_put_param under a fixed key string. The single
 * method runs a long chain of exact name comparisons. The first matching branch either stores the
 * value and returns or throws ParameterError, so no branch falls through to the next. Keys
 * beginning MSK_IPAR_ are reached only when the value is a whole number, and most also need an
 * inclusive range. Keys beginning MSK_DPAR_ check only a range, or nothing. Some matched names
 * refuse every double, and a name that matches no branch ends in an "Unknown parameter" error.
 */
using System;

namespace evnerel
{
  namespace fusion
  {
    public partial class Parameters
    {
      /// <summary>
      /// Takes the model to update, the setting's name and the value. Names are compared with the
      /// string == operator, which is ordinal and case-sensitive, so "NumThreads" misses the
      /// "numThreads" branch and ends in the unknown-parameter error. A null name equals none of
      /// the literals and takes the same path. M is used only on the success path, so a null model
      /// is not noticed until a value passes its checks. Every throw here happens before
      /// Task_put_param is called, so a rejected value never reaches the model.
      /// </summary>
      public static void SetParameter(Model M, string name, Double value)
      {
        // The name is matched, but every double is refused, whole numbers such as 1.0 included.
        // The message says the value is invalid rather than the parameter unknown, which tells the
        // caller the name itself was found.
        if (name == "autoUpdateSolInfo")
        {
          throw new ParameterError("Invalid value for parameter (autoUpdateSolInfo)");
        }

        // Same unconditional refusal as above; this shape of a matched name with only a throw
        // repeats for many names below.
        if (name == "removeUnusedSolutions")
        {
          throw new ParameterError("Invalid value for parameter (removeUnusedSolutions)");
        }

        if (name == "intpntHotstart")
        {
          throw new ParameterError("Invalid value for parameter (intpntHotstart)");
        }

        // This is the first branch that stores a whole-number setting. The shape used by most
        // MSK_IPAR_ keys follows: a whole-number test, then a range test, then the call and an
        // immediate return.
        if (name == "numThreads")
        {
          // Whole-number test. The cast truncates toward zero, and the difference is zero only
          // when nothing was cut off. For 8.0 the cast gives 8, 8.0 - 8 is 0, and the value
          // passes. For 2.5 the cast gives 2 and the difference 0.5 fails. For -1.5 the cast gives
          // -1 and the difference -0.5 fails. NaN or an infinity leaves a NaN or infinite
          // difference and fails as well.
          if (value - (Int32)(value) == 0)
          {
            // The copy keeps the double type, so the model receives the whole number as a double,
            // for example 8.0, not as an Int32.
            double value_ = value;
            // Inclusive lower bound only: 0 is accepted, -1 is refused, and this branch has no
            // upper limit.
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_NUM_THREADS", value_);
              return;
            }
            // Reached when the value is whole but out of range. It carries the same text as the
            // outer throw for a fractional value, so the message alone cannot tell the two
            // failures apart.
            throw new ParameterError("Invalid value for parameter (numThreads)");
          }
          // Reached when the value has a fractional part, whatever its size.
          throw new ParameterError("Invalid value for parameter (numThreads)");
        }

        if (name == "mtSpincount")
        {
          // Same whole-number test, this time guarding a range with both ends.
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive at both ends: 0 and 1e+09 (1000000000) pass, 1000000001 is refused, and
            // any negative whole number fails the lower bound.
            if (0 <= value_ && value_ <= 1e+09)
            {
              M.Task_put_param("MSK_IPAR_MT_SPINCOUNT", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mtSpincount)");
          }
          throw new ParameterError("Invalid value for parameter (mtSpincount)");
        }

        // Every double is refused for the optimizer choice.
        if (name == "optimizer")
        {
          throw new ParameterError("Invalid value for parameter (optimizer)");
        }

        // This name and simSolutionRefinement just after it both refuse every double.
        if (name == "simPrecision")
        {
          throw new ParameterError("Invalid value for parameter (simPrecision)");
        }

        if (name == "simSolutionRefinement")
        {
          throw new ParameterError("Invalid value for parameter (simSolutionRefinement)");
        }

        // Same whole-number and non-negative checks as numThreads; only the key string and the
        // message differ.
        if (name == "biMaxIterations")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_BI_MAX_ITERATIONS", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (biMaxIterations)");
          }
          throw new ParameterError("Invalid value for parameter (biMaxIterations)");
        }

        // Non-negative whole numbers only, 0 included.
        if (name == "licenseTrhExpiryWrn")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LICENSE_TRH_EXPIRY_WRN", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (licenseTrhExpiryWrn)");
          }
          throw new ParameterError("Invalid value for parameter (licenseTrhExpiryWrn)");
        }

        // Same non-negative whole-number rule as the branches above.
        if (name == "logCutSecondOpt")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_CUT_SECOND_OPT", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logCutSecondOpt)");
          }
          throw new ParameterError("Invalid value for parameter (logCutSecondOpt)");
        }

        // Every double is refused for this logging name, unlike the logBi settings that follow.
        if (name == "logLocalInfo")
        {
          throw new ParameterError("Invalid value for parameter (logLocalInfo)");
        }

        // logBi and logBiFreq both accept any non-negative whole number.
        if (name == "logBi")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_BI", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logBi)");
          }
          throw new ParameterError("Invalid value for parameter (logBi)");
        }

        if (name == "logBiFreq")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_BI_FREQ", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logBiFreq)");
          }
          throw new ParameterError("Invalid value for parameter (logBiFreq)");
        }

        // This name and the three after it (intpntNotInUse, intpntScaling, solveForm) each refuse
        // every double.
        if (name == "intpntStartingPoint")
        {
          throw new ParameterError("Invalid value for parameter (intpntStartingPoint)");
        }

        if (name == "intpntNotInUse")
        {
          throw new ParameterError("Invalid value for parameter (intpntNotInUse)");
        }

        if (name == "intpntScaling")
        {
          throw new ParameterError("Invalid value for parameter (intpntScaling)");
        }

        if (name == "solveForm")
        {
          throw new ParameterError("Invalid value for parameter (solveForm)");
        }

        // Non-negative whole number, same pattern as the other log level settings.
        if (name == "logIntpnt")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_INTPNT", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logIntpnt)");
          }
          throw new ParameterError("Invalid value for parameter (logIntpnt)");
        }

        // 0 is allowed. A value such as 400.0 passes both checks and is forwarded as 400.0.
        if (name == "intpntMaxIterations")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_INTPNT_MAX_ITERATIONS", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (intpntMaxIterations)");
          }
          throw new ParameterError("Invalid value for parameter (intpntMaxIterations)");
        }

        // Non-negative whole number with no upper limit.
        if (name == "intpntOffColTrh")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_INTPNT_OFF_COL_TRH", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (intpntOffColTrh)");
          }
          throw new ParameterError("Invalid value for parameter (intpntOffColTrh)");
        }

        if (name == "intpntOrderMethod")
        {
          throw new ParameterError("Invalid value for parameter (intpntOrderMethod)");
        }

        // Non-negative whole number; 0 passes.
        if (name == "intpntOrderGpNumSeeds")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_INTPNT_ORDER_GP_NUM_SEEDS", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (intpntOrderGpNumSeeds)");
          }
          throw new ParameterError("Invalid value for parameter (intpntOrderGpNumSeeds)");
        }

        // requestIntpnt, intpntBasis, biIgnoreMaxIter, biIgnoreNumError and
        // concurrentDeterministic, checked in that order, each throw for any double.
        if (name == "requestIntpnt")
        {
          throw new ParameterError("Invalid value for parameter (requestIntpnt)");
        }

        if (name == "intpntBasis")
        {
          throw new ParameterError("Invalid value for parameter (intpntBasis)");
        }

        if (name == "biIgnoreMaxIter")
        {
          throw new ParameterError("Invalid value for parameter (biIgnoreMaxIter)");
        }

        if (name == "biIgnoreNumError")
        {
          throw new ParameterError("Invalid value for parameter (biIgnoreNumError)");
        }

        if (name == "concurrentDeterministic")
        {
          throw new ParameterError("Invalid value for parameter (concurrentDeterministic)");
        }

        // Whole-number test as elsewhere, but the range that follows starts one lower than usual.
        if (name == "intpntMaxNumCor")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // The lower bound is -1 rather than 0: -1.0 passes, -2.0 is refused, and there is no
            // upper bound.
            if (-1 <= value_)
            {
              M.Task_put_param("MSK_IPAR_INTPNT_MAX_NUM_COR", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (intpntMaxNumCor)");
          }
          throw new ParameterError("Invalid value for parameter (intpntMaxNumCor)");
        }

        // presolveUse refuses every double.
        if (name == "presolveUse")
        {
          throw new ParameterError("Invalid value for parameter (presolveUse)");
        }

        // Non-negative whole number.
        if (name == "logPresolve")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_PRESOLVE", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logPresolve)");
          }
          throw new ParameterError("Invalid value for parameter (logPresolve)");
        }

        // presolveLindepUse and presolveLindepNew both refuse every double.
        if (name == "presolveLindepUse")
        {
          throw new ParameterError("Invalid value for parameter (presolveLindepUse)");
        }

        if (name == "presolveLindepNew")
        {
          throw new ParameterError("Invalid value for parameter (presolveLindepNew)");
        }

        // Unlike the branches above, this one has no range test. Any whole number, including a
        // negative one such as -3.0, goes straight to the model; only a fractional value is
        // refused.
        if (name == "presolveMaxNumPass")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Forwarded without a bounds test, as in the two presolveEliminator branches just
            // below.
            M.Task_put_param("MSK_IPAR_PRESOLVE_MAX_NUM_PASS", value_);
            return;
          }
          // The only way this name can fail: a value with a fractional part.
          throw new ParameterError("Invalid value for parameter (presolveMaxNumPass)");
        }

        // Any whole number is accepted, negatives included.
        if (name == "presolveEliminatorMaxNumTries")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            M.Task_put_param("MSK_IPAR_PRESOLVE_ELIMINATOR_MAX_NUM_TRIES", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (presolveEliminatorMaxNumTries)");
        }

        // Any whole number is accepted; only fractional values throw.
        if (name == "presolveEliminatorMaxFill")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            M.Task_put_param("MSK_IPAR_PRESOLVE_ELIMINATOR_MAX_FILL", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (presolveEliminatorMaxFill)");
        }

        // foldingUse and fixingMethod both refuse every double.
        if (name == "foldingUse")
        {
          throw new ParameterError("Invalid value for parameter (foldingUse)");
        }

        if (name == "fixingMethod")
        {
          throw new ParameterError("Invalid value for parameter (fixingMethod)");
        }

        // Non-negative whole number; the matching dual setting appears further down with the same
        // rule.
        if (name == "simPrimalCrash")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_SIM_PRIMAL_CRASH", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (simPrimalCrash)");
          }
          throw new ParameterError("Invalid value for parameter (simPrimalCrash)");
        }

        // Non-negative whole number.
        if (name == "logConcurrent")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_CONCURRENT", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logConcurrent)");
          }
          throw new ParameterError("Invalid value for parameter (logConcurrent)");
        }

        // logSim and logSimFreq repeat the non-negative whole-number pattern.
        if (name == "logSim")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_SIM", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logSim)");
          }
          throw new ParameterError("Invalid value for parameter (logSim)");
        }

        if (name == "logSimFreq")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_SIM_FREQ", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logSimFreq)");
          }
          throw new ParameterError("Invalid value for parameter (logSimFreq)");
        }

        // Whole-number test first, so a value such as 50.5 never reaches the range check below.
        if (name == "simPrimalRestrictSelection")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive 0 to 100: 100.0 passes, while 101.0 and -1.0 are refused by the inner
            // throw.
            if (0 <= value_ && value_ <= 100)
            {
              M.Task_put_param("MSK_IPAR_SIM_PRIMAL_RESTRICT_SELECTION", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (simPrimalRestrictSelection)");
          }
          throw new ParameterError("Invalid value for parameter (simPrimalRestrictSelection)");
        }

        // simPrimalSelection refuses every double.
        if (name == "simPrimalSelection")
        {
          throw new ParameterError("Invalid value for parameter (simPrimalSelection)");
        }

        // Same 0 to 100 inclusive range as the primal counterpart above.
        if (name == "simDualRestrictSelection")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_ && value_ <= 100)
            {
              M.Task_put_param("MSK_IPAR_SIM_DUAL_RESTRICT_SELECTION", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (simDualRestrictSelection)");
          }
          throw new ParameterError("Invalid value for parameter (simDualRestrictSelection)");
        }

        // simDualSelection refuses every double.
        if (name == "simDualSelection")
        {
          throw new ParameterError("Invalid value for parameter (simDualSelection)");
        }

        // Non-negative whole number with no upper limit.
        if (name == "simMaxIterations")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_SIM_MAX_ITERATIONS", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (simMaxIterations)");
          }
          throw new ParameterError("Invalid value for parameter (simMaxIterations)");
        }

        // simHotstartLu refuses every double.
        if (name == "simHotstartLu")
        {
          throw new ParameterError("Invalid value for parameter (simHotstartLu)");
        }

        // Non-negative whole number.
        if (name == "simRefactorFreq")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_SIM_REFACTOR_FREQ", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (simRefactorFreq)");
          }
          throw new ParameterError("Invalid value for parameter (simRefactorFreq)");
        }

        if (name == "simSeed")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive 0 to 32749: 32749.0 is stored, while 32750.0 fails this test and reaches
            // the inner throw.
            if (0 <= value_ && value_ <= 32749)
            {
              M.Task_put_param("MSK_IPAR_SIM_SEED", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (simSeed)");
          }
          throw new ParameterError("Invalid value for parameter (simSeed)");
        }

        // mioMode refuses every double.
        if (name == "mioMode")
        {
          throw new ParameterError("Invalid value for parameter (mioMode)");
        }

        // Non-negative whole number.
        if (name == "logMio")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_MIO", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logMio)");
          }
          throw new ParameterError("Invalid value for parameter (logMio)");
        }

        // No range test follows the whole-number check, so negative whole numbers are forwarded as
        // given.
        if (name == "logMioFreq")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            M.Task_put_param("MSK_IPAR_LOG_MIO_FREQ", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (logMioFreq)");
        }

        // mioMaxNumRelaxs, mioMaxNumBranches and, further down, mioMaxNumSolutions share this
        // unbounded whole-number pattern. mioMaxNumRestarts and mioMaxNumRootCutRounds, in
        // between, require a non-negative value.
        if (name == "mioMaxNumRelaxs")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_RELAXS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioMaxNumRelaxs)");
        }

        if (name == "mioMaxNumBranches")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_BRANCHES", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioMaxNumBranches)");
        }

        // Non-negative whole number.
        if (name == "mioMaxNumRestarts")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_RESTARTS", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioMaxNumRestarts)");
          }
          throw new ParameterError("Invalid value for parameter (mioMaxNumRestarts)");
        }

        if (name == "mioMaxNumRootCutRounds")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_ROOT_CUT_ROUNDS", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioMaxNumRootCutRounds)");
          }
          throw new ParameterError("Invalid value for parameter (mioMaxNumRootCutRounds)");
        }

        if (name == "mioMaxNumSolutions")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_SOLUTIONS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioMaxNumSolutions)");
        }

        // mioNodeSelection and mioVarSelection both refuse every double.
        if (name == "mioNodeSelection")
        {
          throw new ParameterError("Invalid value for parameter (mioNodeSelection)");
        }

        if (name == "mioVarSelection")
        {
          throw new ParameterError("Invalid value for parameter (mioVarSelection)");
        }

        // Non-negative whole number.
        if (name == "mioMinRel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_MIO_MIN_REL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioMinRel)");
          }
          throw new ParameterError("Invalid value for parameter (mioMinRel)");
        }

        // Any whole number, with no range test.
        if (name == "mioHeuristicLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            M.Task_put_param("MSK_IPAR_MIO_HEURISTIC_LEVEL", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioHeuristicLevel)");
        }

        if (name == "mioProbingLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive -1 to 3, so exactly five values pass: -1, 0, 1, 2 and 3. 4.0 is refused
            // here, and 2.5 never gets here because the whole-number test throws first.
            if (-1 <= value_ && value_ <= 3)
            {
              M.Task_put_param("MSK_IPAR_MIO_PROBING_LEVEL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioProbingLevel)");
          }
          throw new ParameterError("Invalid value for parameter (mioProbingLevel)");
        }

        if (name == "mioSymmetryLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive -1 to 4, one level more than mioProbingLevel.
            if (-1 <= value_ && value_ <= 4)
            {
              M.Task_put_param("MSK_IPAR_MIO_SYMMETRY_LEVEL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioSymmetryLevel)");
          }
          throw new ParameterError("Invalid value for parameter (mioSymmetryLevel)");
        }

        if (name == "mioDualRayAnalysisLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive -1 to 2; mioConflictAnalysisLevel below uses the same range.
            if (-1 <= value_ && value_ <= 2)
            {
              M.Task_put_param("MSK_IPAR_MIO_DUAL_RAY_ANALYSIS_LEVEL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioDualRayAnalysisLevel)");
          }
          throw new ParameterError("Invalid value for parameter (mioDualRayAnalysisLevel)");
        }

        if (name == "mioConflictAnalysisLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (-1 <= value_ && value_ <= 2)
            {
              M.Task_put_param("MSK_IPAR_MIO_CONFLICT_ANALYSIS_LEVEL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioConflictAnalysisLevel)");
          }
          throw new ParameterError("Invalid value for parameter (mioConflictAnalysisLevel)");
        }

        // mioPresolveAggregatorUse refuses every double.
        if (name == "mioPresolveAggregatorUse")
        {
          throw new ParameterError("Invalid value for parameter (mioPresolveAggregatorUse)");
        }

        if (name == "mioNumericalEmphasisLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive 0 to 2. Unlike the neighbouring level settings, -1 is refused.
            if (0 <= value_ && value_ <= 2)
            {
              M.Task_put_param("MSK_IPAR_MIO_NUMERICAL_EMPHASIS_LEVEL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioNumericalEmphasisLevel)");
          }
          throw new ParameterError("Invalid value for parameter (mioNumericalEmphasisLevel)");
        }

        if (name == "mioMemoryEmphasisLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Only 0 and 1 can pass: the range is 0 to 1 inclusive, and 0.5 has already failed the
            // whole-number test.
            if (0 <= value_ && value_ <= 1)
            {
              M.Task_put_param("MSK_IPAR_MIO_MEMORY_EMPHASIS_LEVEL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioMemoryEmphasisLevel)");
          }
          throw new ParameterError("Invalid value for parameter (mioMemoryEmphasisLevel)");
        }

        if (name == "mioCutSelectionLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive -1 to 1, so exactly three values pass: -1, 0 and 1.
            if (-1 <= value_ && value_ <= 1)
            {
              M.Task_put_param("MSK_IPAR_MIO_CUT_SELECTION_LEVEL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioCutSelectionLevel)");
          }
          throw new ParameterError("Invalid value for parameter (mioCutSelectionLevel)");
        }

        if (name == "mioVbDetectionLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive -1 to 2.
            if (-1 <= value_ && value_ <= 2)
            {
              M.Task_put_param("MSK_IPAR_MIO_VB_DETECTION_LEVEL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioVbDetectionLevel)");
          }
          throw new ParameterError("Invalid value for parameter (mioVbDetectionLevel)");
        }

        // The five names from mioBranchDir through mioPropagateObjectiveConstraint each refuse
        // every double.
        if (name == "mioBranchDir")
        {
          throw new ParameterError("Invalid value for parameter (mioBranchDir)");
        }

        if (name == "mioRootOptimizer")
        {
          throw new ParameterError("Invalid value for parameter (mioRootOptimizer)");
        }

        if (name == "mioNodeOptimizer")
        {
          throw new ParameterError("Invalid value for parameter (mioNodeOptimizer)");
        }

        if (name == "mioPerspectiveReformulate")
        {
          throw new ParameterError("Invalid value for parameter (mioPerspectiveReformulate)");
        }

        if (name == "mioPropagateObjectiveConstraint")
        {
          throw new ParameterError("Invalid value for parameter (mioPropagateObjectiveConstraint)");
        }

        if (name == "mioSeed")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Non-negative with no upper bound, unlike simSeed, which stops at 32749.
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_MIO_SEED", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioSeed)");
          }
          throw new ParameterError("Invalid value for parameter (mioSeed)");
        }

        // mioConicOuterApproximation, mioQcqoReformulationMethod and mioDataPermutationMethod each
        // refuse every double.
        if (name == "mioConicOuterApproximation")
        {
          throw new ParameterError("Invalid value for parameter (mioConicOuterApproximation)");
        }

        if (name == "mioQcqoReformulationMethod")
        {
          throw new ParameterError("Invalid value for parameter (mioQcqoReformulationMethod)");
        }

        if (name == "mioDataPermutationMethod")
        {
          throw new ParameterError("Invalid value for parameter (mioDataPermutationMethod)");
        }

        // writeMpsFormat refuses every double.
        if (name == "writeMpsFormat")
        {
          throw new ParameterError("Invalid value for parameter (writeMpsFormat)");
        }

        if (name == "writeLpLineWidth")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive minimum of 40 and no maximum: 40.0 passes, 39.0 is refused.
            if (40 <= value_)
            {
              M.Task_put_param("MSK_IPAR_WRITE_LP_LINE_WIDTH", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (writeLpLineWidth)");
          }
          throw new ParameterError("Invalid value for parameter (writeLpLineWidth)");
        }

        // writeLpFullObj, writeLpIgnoreFreeConstraints and writeJsonIndentation each refuse every
        // double.
        if (name == "writeLpFullObj")
        {
          throw new ParameterError("Invalid value for parameter (writeLpFullObj)");
        }

        if (name == "writeLpIgnoreFreeConstraints")
        {
          throw new ParameterError("Invalid value for parameter (writeLpIgnoreFreeConstraints)");
        }

        if (name == "writeJsonIndentation")
        {
          throw new ParameterError("Invalid value for parameter (writeJsonIndentation)");
        }

        // infeasReportAuto, licenseWait and licenseSuppressExpireWrns each refuse every double.
        if (name == "infeasReportAuto")
        {
          throw new ParameterError("Invalid value for parameter (infeasReportAuto)");
        }

        if (name == "licenseWait")
        {
          throw new ParameterError("Invalid value for parameter (licenseWait)");
        }

        if (name == "licenseSuppressExpireWrns")
        {
          throw new ParameterError("Invalid value for parameter (licenseSuppressExpireWrns)");
        }

        if (name == "licensePauseTime")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive 0 to 1e+06: 1000000.0 passes, 1000001.0 is refused.
            if (0 <= value_ && value_ <= 1e+06)
            {
              M.Task_put_param("MSK_IPAR_LICENSE_PAUSE_TIME", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (licensePauseTime)");
          }
          throw new ParameterError("Invalid value for parameter (licensePauseTime)");
        }

        // licenseDebug refuses every double.
        if (name == "licenseDebug")
        {
          throw new ParameterError("Invalid value for parameter (licenseDebug)");
        }

        // This name and the next three (logExpand, logFile, logOrder) accept any non-negative
        // whole number.
        if (name == "log")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (log)");
          }
          throw new ParameterError("Invalid value for parameter (log)");
        }

        if (name == "logExpand")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_EXPAND", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logExpand)");
          }
          throw new ParameterError("Invalid value for parameter (logExpand)");
        }

        if (name == "logFile")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_FILE", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logFile)");
          }
          throw new ParameterError("Invalid value for parameter (logFile)");
        }

        if (name == "logOrder")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_LOG_ORDER", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (logOrder)");
          }
          throw new ParameterError("Invalid value for parameter (logOrder)");
        }

        // simScaling and simScalingMethod both refuse every double.
        if (name == "simScaling")
        {
          throw new ParameterError("Invalid value for parameter (simScaling)");
        }

        if (name == "simScalingMethod")
        {
          throw new ParameterError("Invalid value for parameter (simScalingMethod)");
        }

        if (name == "simPrimalPhaseoneMethod")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive 0 to 10; simDualPhaseoneMethod just below applies the identical range.
            if (0 <= value_ && value_ <= 10)
            {
              M.Task_put_param("MSK_IPAR_SIM_PRIMAL_PHASEONE_METHOD", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (simPrimalPhaseoneMethod)");
          }
          throw new ParameterError("Invalid value for parameter (simPrimalPhaseoneMethod)");
        }

        if (name == "simDualPhaseoneMethod")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_ && value_ <= 10)
            {
              M.Task_put_param("MSK_IPAR_SIM_DUAL_PHASEONE_METHOD", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (simDualPhaseoneMethod)");
          }
          throw new ParameterError("Invalid value for parameter (simDualPhaseoneMethod)");
        }

        // Non-negative whole number.
        if (name == "simMaxNumSetbacks")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_SIM_MAX_NUM_SETBACKS", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (simMaxNumSetbacks)");
          }
          throw new ParameterError("Invalid value for parameter (simMaxNumSetbacks)");
        }

        // The five names from simHotstart through simDegen each refuse every double.
        if (name == "simHotstart")
        {
          throw new ParameterError("Invalid value for parameter (simHotstart)");
        }

        if (name == "simBasisFactorUse")
        {
          throw new ParameterError("Invalid value for parameter (simBasisFactorUse)");
        }

        if (name == "simPrecisionBoost")
        {
          throw new ParameterError("Invalid value for parameter (simPrecisionBoost)");
        }

        if (name == "simCache")
        {
          throw new ParameterError("Invalid value for parameter (simCache)");
        }

        if (name == "simDegen")
        {
          throw new ParameterError("Invalid value for parameter (simDegen)");
        }

        // Same non-negative whole-number rule as simPrimalCrash.
        if (name == "simDualCrash")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (0 <= value_)
            {
              M.Task_put_param("MSK_IPAR_SIM_DUAL_CRASH", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (simDualCrash)");
          }
          throw new ParameterError("Invalid value for parameter (simDualCrash)");
        }

        // The three ptfWrite names each refuse every double.
        if (name == "ptfWriteSolutions")
        {
          throw new ParameterError("Invalid value for parameter (ptfWriteSolutions)");
        }

        if (name == "ptfWriteParameters")
        {
          throw new ParameterError("Invalid value for parameter (ptfWriteParameters)");
        }

        if (name == "ptfWriteSinglePsdTerms")
        {
          throw new ParameterError("Invalid value for parameter (ptfWriteSinglePsdTerms)");
        }

        // The six mioCut names and mioConstructSol after them each refuse every double.
        if (name == "mioCutCmir")
        {
          throw new ParameterError("Invalid value for parameter (mioCutCmir)");
        }

        if (name == "mioCutClique")
        {
          throw new ParameterError("Invalid value for parameter (mioCutClique)");
        }

        if (name == "mioCutImpliedBound")
        {
          throw new ParameterError("Invalid value for parameter (mioCutImpliedBound)");
        }

        if (name == "mioCutKnapsackCover")
        {
          throw new ParameterError("Invalid value for parameter (mioCutKnapsackCover)");
        }

        if (name == "mioCutGmi")
        {
          throw new ParameterError("Invalid value for parameter (mioCutGmi)");
        }

        if (name == "mioCutLipro")
        {
          throw new ParameterError("Invalid value for parameter (mioCutLipro)");
        }

        if (name == "mioConstructSol")
        {
          throw new ParameterError("Invalid value for parameter (mioConstructSol)");
        }

        // This name and presolveLindepAbsWorkTrh accept any whole number, with no range test, and
        // refuse fractional values.
        if (name == "presolveLindepRelWorkTrh")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            M.Task_put_param("MSK_IPAR_PRESOLVE_LINDEP_REL_WORK_TRH", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (presolveLindepRelWorkTrh)");
        }

        if (name == "presolveLindepAbsWorkTrh")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            M.Task_put_param("MSK_IPAR_PRESOLVE_LINDEP_ABS_WORK_TRH", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (presolveLindepAbsWorkTrh)");
        }

        // cacheLicense, intpntRegularizationUse, simSwitchOptimizer and autoSortABeforeOpt each
        // refuse every double.
        if (name == "cacheLicense")
        {
          throw new ParameterError("Invalid value for parameter (cacheLicense)");
        }

        if (name == "intpntRegularizationUse")
        {
          throw new ParameterError("Invalid value for parameter (intpntRegularizationUse)");
        }

        if (name == "simSwitchOptimizer")
        {
          throw new ParameterError("Invalid value for parameter (simSwitchOptimizer)");
        }

        if (name == "autoSortABeforeOpt")
        {
          throw new ParameterError("Invalid value for parameter (autoSortABeforeOpt)");
        }

        if (name == "mioRinsMaxNodes")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // -1 or above, with no upper bound. mioRensMaxNodes, mioCrossoverMaxNodes and
            // mioOptFaceMaxNodes below use the same check.
            if (-1 <= value_)
            {
              M.Task_put_param("MSK_IPAR_MIO_RINS_MAX_NODES", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioRinsMaxNodes)");
          }
          throw new ParameterError("Invalid value for parameter (mioRinsMaxNodes)");
        }

        if (name == "mioRensMaxNodes")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (-1 <= value_)
            {
              M.Task_put_param("MSK_IPAR_MIO_RENS_MAX_NODES", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioRensMaxNodes)");
          }
          throw new ParameterError("Invalid value for parameter (mioRensMaxNodes)");
        }

        if (name == "mioCrossoverMaxNodes")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (-1 <= value_)
            {
              M.Task_put_param("MSK_IPAR_MIO_CROSSOVER_MAX_NODES", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioCrossoverMaxNodes)");
          }
          throw new ParameterError("Invalid value for parameter (mioCrossoverMaxNodes)");
        }

        if (name == "mioOptFaceMaxNodes")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            if (-1 <= value_)
            {
              M.Task_put_param("MSK_IPAR_MIO_OPT_FACE_MAX_NODES", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioOptFaceMaxNodes)");
          }
          throw new ParameterError("Invalid value for parameter (mioOptFaceMaxNodes)");
        }

        if (name == "mioFeaspumpLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive -1 to 2.
            if (-1 <= value_ && value_ <= 2)
            {
              M.Task_put_param("MSK_IPAR_MIO_FEASPUMP_LEVEL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioFeaspumpLevel)");
          }
          throw new ParameterError("Invalid value for parameter (mioFeaspumpLevel)");
        }

        if (name == "mioIndependentBlockLevel")
        {
          if (value - (Int32)(value) == 0)
          {
            double value_ = value;
            // Inclusive -1 to 3, the same range as mioProbingLevel.
            if (-1 <= value_ && value_ <= 3)
            {
              M.Task_put_param("MSK_IPAR_MIO_INDEPENDENT_BLOCK_LEVEL", value_);
              return;
            }
            throw new ParameterError("Invalid value for parameter (mioIndependentBlockLevel)");
          }
          throw new ParameterError("Invalid value for parameter (mioIndependentBlockLevel)");
        }

        // remoteUseCompression refuses every double.
        if (name == "remoteUseCompression")
        {
          throw new ParameterError("Invalid value for parameter (remoteUseCompression)");
        }

        // From here through mioTolRelDualBoundImprovement the keys begin MSK_DPAR_ and there is no
        // whole-number test. Fractional values are accepted, and only a range is checked, if any.
        if (name == "semidefiniteTolApprox")
        {
          double value_ = value;
          // Inclusive lower bound of 1e-15 and no upper bound: 1e-15 passes, while 0 and 1e-16 are
          // refused. NaN makes the comparison false and is refused too.
          if (1e-15 <= value_)
          {
            M.Task_put_param("MSK_DPAR_SEMIDEFINITE_TOL_APPROX", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (semidefiniteTolApprox)");
        }

        if (name == "optimizerMaxTime")
        {
          double value_ = value;
          // No check at all: negative values, zero, infinities and NaN are all forwarded as given.
          M.Task_put_param("MSK_DPAR_OPTIMIZER_MAX_TIME", value_);
          return;
        }

        if (name == "logSimFreqTicks")
        {
          double value_ = value;
          // A lower bound of -1 on a possibly fractional value: -1.0 and -0.5 pass, -1.5 is
          // refused. heartbeatSimFreqTicks below uses the same bound.
          if (-1 <= value_)
          {
            M.Task_put_param("MSK_DPAR_LOG_SIM_FREQ_TICKS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (logSimFreqTicks)");
        }

        if (name == "heartbeatSimFreqTicks")
        {
          double value_ = value;
          if (-1 <= value_)
          {
            M.Task_put_param("MSK_DPAR_HEARTBEAT_SIM_FREQ_TICKS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (heartbeatSimFreqTicks)");
        }

        // Forwarded without any test, like optimizerMaxTime.
        if (name == "optimizerMaxTicks")
        {
          double value_ = value;
          M.Task_put_param("MSK_DPAR_OPTIMIZER_MAX_TICKS", value_);
          return;
        }

        // This value, upperObjCut and the two finite thresholds that follow are all forwarded
        // without any test, so their relative order is not checked here.
        if (name == "lowerObjCut")
        {
          double value_ = value;
          M.Task_put_param("MSK_DPAR_LOWER_OBJ_CUT", value_);
          return;
        }

        if (name == "upperObjCut")
        {
          double value_ = value;
          M.Task_put_param("MSK_DPAR_UPPER_OBJ_CUT", value_);
          return;
        }

        if (name == "upperObjCutFiniteTrh")
        {
          double value_ = value;
          M.Task_put_param("MSK_DPAR_UPPER_OBJ_CUT_FINITE_TRH", value_);
          return;
        }

        if (name == "lowerObjCutFiniteTrh")
        {
          double value_ = value;
          M.Task_put_param("MSK_DPAR_LOWER_OBJ_CUT_FINITE_TRH", value_);
          return;
        }

        if (name == "intpntTolRelGap")
        {
          double value_ = value;
          // Inclusive minimum of 1e-14, with no upper bound.
          if (1e-14 <= value_)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_REL_GAP", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolRelGap)");
        }

        if (name == "intpntTolStepSize")
        {
          double value_ = value;
          // Closed interval 0 to 1: both 0 and 1 pass, 1.0000001 does not.
          if (0 <= value_ && value_ <= 1)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_STEP_SIZE", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolStepSize)");
        }

        if (name == "simLuTolRelPiv")
        {
          double value_ = value;
          // Both bounds sit just inside 0 and 1: 1e-06 and 0.999999 pass, while 0 and 1 are
          // refused.
          if (1e-06 <= value_ && value_ <= 0.999999)
          {
            M.Task_put_param("MSK_DPAR_SIM_LU_TOL_REL_PIV", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (simLuTolRelPiv)");
        }

        if (name == "intpntTolRelStep")
        {
          double value_ = value;
          // Inclusive 0.0001 to 0.999999: 0.5 passes, 1.0 and 0.00001 are refused.
          if (0.0001 <= value_ && value_ <= 0.999999)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_REL_STEP", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolRelStep)");
        }

        if (name == "intpntTolPath")
        {
          double value_ = value;
          // Inclusive 0 to 0.9999, a tighter upper end than intpntTolRelStep, so 0.99995 is
          // refused here.
          if (0 <= value_ && value_ <= 0.9999)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_PATH", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolPath)");
        }

        if (name == "intpntTolPfeas")
        {
          double value_ = value;
          // Any non-negative value passes, including 0 and positive infinity, since 0 <= infinity
          // holds. intpntTolDfeas below has the same rule.
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_PFEAS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolPfeas)");
        }

        if (name == "intpntTolDfeas")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_DFEAS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolDfeas)");
        }

        if (name == "intpntTolMuRed")
        {
          double value_ = value;
          // Closed interval 0 to 1.
          if (0 <= value_ && value_ <= 1)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_MU_RED", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolMuRed)");
        }

        if (name == "intpntTolNearRel")
        {
          double value_ = value;
          // Inclusive minimum of 1: 1.0 passes, 0.999 is refused. intpntCoTolNearRel applies the
          // same rule.
          if (1 <= value_)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_NEAR_REL", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolNearRel)");
        }

        if (name == "intpntTolInfeas")
        {
          double value_ = value;
          // Closed interval 0 to 1.
          if (0 <= value_ && value_ <= 1)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_INFEAS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolInfeas)");
        }

        // The conic tolerances from here to intpntCoTolInfeas each require 0 to 1 inclusive,
        // except intpntCoTolNearRel, which requires at least 1.
        if (name == "intpntCoTolRelGap")
        {
          double value_ = value;
          if (0 <= value_ && value_ <= 1)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_REL_GAP", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntCoTolRelGap)");
        }

        if (name == "intpntCoTolPfeas")
        {
          double value_ = value;
          if (0 <= value_ && value_ <= 1)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_PFEAS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntCoTolPfeas)");
        }

        if (name == "intpntCoTolDfeas")
        {
          double value_ = value;
          if (0 <= value_ && value_ <= 1)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_DFEAS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntCoTolDfeas)");
        }

        if (name == "intpntCoTolMuRed")
        {
          double value_ = value;
          if (0 <= value_ && value_ <= 1)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_MU_RED", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntCoTolMuRed)");
        }

        if (name == "intpntCoTolNearRel")
        {
          double value_ = value;
          if (1 <= value_)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_NEAR_REL", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntCoTolNearRel)");
        }

        if (name == "intpntCoTolInfeas")
        {
          double value_ = value;
          if (0 <= value_ && value_ <= 1)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_INFEAS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntCoTolInfeas)");
        }

        // intpntTolPsafe and intpntTolDsafe share an inclusive minimum of 0.0001 and have no
        // maximum.
        if (name == "intpntTolPsafe")
        {
          double value_ = value;
          if (0.0001 <= value_)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_PSAFE", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolPsafe)");
        }

        if (name == "intpntTolDsafe")
        {
          double value_ = value;
          if (0.0001 <= value_)
          {
            M.Task_put_param("MSK_DPAR_INTPNT_TOL_DSAFE", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (intpntTolDsafe)");
        }

        if (name == "mioMaxTime")
        {
          double value_ = value;
          // Forwarded without any test, as for optimizerMaxTime.
          M.Task_put_param("MSK_DPAR_MIO_MAX_TIME", value_);
          return;
        }

        if (name == "mioRelGapConst")
        {
          double value_ = value;
          // Inclusive minimum of 1e-15.
          if (1e-15 <= value_)
          {
            M.Task_put_param("MSK_DPAR_MIO_REL_GAP_CONST", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioRelGapConst)");
        }

        // mioTolRelGap and mioTolAbsGap only need to be non-negative.
        if (name == "mioTolRelGap")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_MIO_TOL_REL_GAP", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioTolRelGap)");
        }

        if (name == "mioTolAbsGap")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_MIO_TOL_ABS_GAP", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioTolAbsGap)");
        }

        if (name == "mioTolAbsRelaxInt")
        {
          double value_ = value;
          // Inclusive minimum of 1e-09; basisTolX and basisTolS use the same floor.
          if (1e-09 <= value_)
          {
            M.Task_put_param("MSK_DPAR_MIO_TOL_ABS_RELAX_INT", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioTolAbsRelaxInt)");
        }

        // Non-negative, with no upper bound.
        if (name == "mioDjcMaxBigm")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_MIO_DJC_MAX_BIGM", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioDjcMaxBigm)");
        }

        if (name == "mioCliqueTableSizeFactor")
        {
          double value_ = value;
          // Minimum -1 on a possibly fractional value, with no upper bound.
          if (-1 <= value_)
          {
            M.Task_put_param("MSK_DPAR_MIO_CLIQUE_TABLE_SIZE_FACTOR", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioCliqueTableSizeFactor)");
        }

        // Both precision scaling factors must be at least 1.
        if (name == "simPrecisionScalingNormal")
        {
          double value_ = value;
          if (1 <= value_)
          {
            M.Task_put_param("MSK_DPAR_SIM_PRECISION_SCALING_NORMAL", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (simPrecisionScalingNormal)");
        }

        if (name == "simPrecisionScalingExtended")
        {
          double value_ = value;
          if (1 <= value_)
          {
            M.Task_put_param("MSK_DPAR_SIM_PRECISION_SCALING_EXTENDED", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (simPrecisionScalingExtended)");
        }

        if (name == "basisTolX")
        {
          double value_ = value;
          if (1e-09 <= value_)
          {
            M.Task_put_param("MSK_DPAR_BASIS_TOL_X", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (basisTolX)");
        }

        if (name == "basisTolS")
        {
          double value_ = value;
          if (1e-09 <= value_)
          {
            M.Task_put_param("MSK_DPAR_BASIS_TOL_S", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (basisTolS)");
        }

        // The remaining tolerances down to foldingTolEq each require only a non-negative value.
        if (name == "basisRelTolS")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_BASIS_REL_TOL_S", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (basisRelTolS)");
        }

        if (name == "presolveTolX")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_X", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (presolveTolX)");
        }

        if (name == "presolveTolPrimalInfeasPerturbation")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_PRIMAL_INFEAS_PERTURBATION", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (presolveTolPrimalInfeasPerturbation)");
        }

        if (name == "presolveTolDualInfeasPerturbation")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_DUAL_INFEAS_PERTURBATION", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (presolveTolDualInfeasPerturbation)");
        }

        if (name == "presolveTolS")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_S", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (presolveTolS)");
        }

        if (name == "presolveTolAbsLindep")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_ABS_LINDEP", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (presolveTolAbsLindep)");
        }

        if (name == "presolveTolRelLindep")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_REL_LINDEP", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (presolveTolRelLindep)");
        }

        if (name == "foldingTolEq")
        {
          double value_ = value;
          if (0 <= value_)
          {
            M.Task_put_param("MSK_DPAR_FOLDING_TOL_EQ", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (foldingTolEq)");
        }

        if (name == "simplexAbsTolPiv")
        {
          double value_ = value;
          // Inclusive minimum of 1e-12.
          if (1e-12 <= value_)
          {
            M.Task_put_param("MSK_DPAR_SIMPLEX_ABS_TOL_PIV", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (simplexAbsTolPiv)");
        }

        if (name == "mioTolFeas")
        {
          double value_ = value;
          // Closed range 1e-09 to 0.001: 1e-06 passes, while 0.01 and 1e-10 are refused.
          if (1e-09 <= value_ && value_ <= 0.001)
          {
            M.Task_put_param("MSK_DPAR_MIO_TOL_FEAS", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioTolFeas)");
        }

        if (name == "mioTolRelDualBoundImprovement")
        {
          double value_ = value;
          // Closed interval 0 to 1.
          if (0 <= value_ && value_ <= 1)
          {
            M.Task_put_param("MSK_DPAR_MIO_TOL_REL_DUAL_BOUND_IMPROVEMENT", value_);
            return;
          }
          throw new ParameterError("Invalid value for parameter (mioTolRelDualBoundImprovement)");
        }

        // The last four matched names (dataFileName, remoteOptserverHost, remoteTlsCertPath,
        // remoteTlsCert) each refuse every double.
        if (name == "dataFileName")
        {
          throw new ParameterError("Invalid value for parameter (dataFileName)");
        }

        if (name == "remoteOptserverHost")
        {
          throw new ParameterError("Invalid value for parameter (remoteOptserverHost)");
        }

        if (name == "remoteTlsCertPath")
        {
          throw new ParameterError("Invalid value for parameter (remoteTlsCertPath)");
        }

        if (name == "remoteTlsCert")
        {
          throw new ParameterError("Invalid value for parameter (remoteTlsCert)");
        }

        // Reached only when the name matched no branch above, including a null name or one that
        // differs only in letter case. Unlike the other errors, this message does not include the
        // name.
        throw new ParameterError("Unknown parameter");
      }
    }
  }
}
