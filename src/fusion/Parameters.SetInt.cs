/*
 * Validates an integer setting by its name and forwards it to the model through
 * `M.Task_put_param`, or rejects it with `ParameterError`. The method is a single if/else chain
 * over `name` with three kinds of branch. Some branches throw for every int. Some test the value
 * against a fixed range before the put. Some forward the value with no test at all. Branches whose
 * key starts with `MSK_IPAR_` pass the int as is, while branches with `MSK_DPAR_` keys first widen
 * it to double. The method is static and keeps no state of its own; its only lasting effect is the
 * put on `M`, and a name that matches no branch ends in the closing "Unknown parameter" throw.
 */
using evnerel;

namespace evnerel.fusion
{
	public partial class Parameters
	{
		/// <summary>
		/// Each branch compares `name` with `==`, which for strings is ordinal and case-sensitive,
		/// so "NumThreads" matches nothing and reaches the final throw. A null `name` equals none
		/// of the literals and takes the same path. The first matching branch decides the outcome.
		/// `M` is dereferenced only inside accepting branches, so rejecting branches throw
		/// `ParameterError` without ever touching `M`. A null `M` shows up as a
		/// `NullReferenceException` only when a value passes its check.
		/// </summary>
		public static void SetParameter(evnerel.fusion.Model M, string name, int value)
		{
			// This branch rejects every int outright, including 0, 1 and negatives, before any
			// call on `M`. Its message carries the parameter name, so a caller can tell a
			// recognised name with an unaccepted value from the generic "Unknown parameter" error
			// at the end.
			if (name == "autoUpdateSolInfo")
			{
				throw new ParameterError("Invalid value for parameter (autoUpdateSolInfo)");
			}
			else if (name == "removeUnusedSolutions")
			{
				throw new ParameterError("Invalid value for parameter (removeUnusedSolutions)");
			}
			else if (name == "intpntHotstart")
			{
				throw new ParameterError("Invalid value for parameter (intpntHotstart)");
			}
			else if (name == "numThreads")
			{
				// The cast is int to int and leaves the value unchanged. The local `val` just
				// carries the value into the range test and then into the put call.
				int val = (int)value;
				// Lower bound only: 0 and `int.MaxValue` both pass, while -1 throws.
				if (0 <= val)
				{
					// The first argument is the key string that `Task_put_param` receives for this
					// setting; the int is passed on as received.
					M.Task_put_param("MSK_IPAR_NUM_THREADS",val);
					
					// This return is needed. Without it, control would leave the if/else chain
					// after a successful put and fall into the "Unknown parameter" throw at the
					// end of the method.
					return;
				}
				else
				{
					// The throw happens before `Task_put_param` is reached, so a rejected value
					// leaves whatever the model already held for this key untouched.
					throw new ParameterError("Invalid value for parameter (numThreads)");
				}
			}
			else if (name == "mtSpincount")
			{
				int val = (int)value;
				// Closed range with both ends included: 0 and 1000000000 pass, while -1 and
				// 1000000001 throw.
				if (0 <= val && val <= 1000000000)
				{
					M.Task_put_param("MSK_IPAR_MT_SPINCOUNT",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mtSpincount)");
				}
			}
			else if (name == "optimizer")
			{
				// Another name that is matched but has no accepting path for an int argument;
				// every value, whatever its sign, ends in `ParameterError`.
				throw new ParameterError("Invalid value for parameter (optimizer)");
			}
			else if (name == "simPrecision")
			{
				throw new ParameterError("Invalid value for parameter (simPrecision)");
			}
			else if (name == "simSolutionRefinement")
			{
				throw new ParameterError("Invalid value for parameter (simSolutionRefinement)");
			}
			else if (name == "biMaxIterations")
			{
				// Same shape as the `numThreads` branch: cast, non-negative test, put, return.
				int val = (int)value;
				// Non-negative test: 0 is accepted, any negative value throws.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_BI_MAX_ITERATIONS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (biMaxIterations)");
				}
			}
			else if (name == "licenseTrhExpiryWrn")
			{
				// Non-negative int forwarded under its key; negative values take the else path and
				// throw.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LICENSE_TRH_EXPIRY_WRN",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (licenseTrhExpiryWrn)");
				}
			}
			else if (name == "logCutSecondOpt")
			{
				// Uses the same 0 floor with no upper limit as the other log-related branches that
				// follow.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_CUT_SECOND_OPT",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logCutSecondOpt)");
				}
			}
			else if (name == "logLocalInfo")
			{
				// Rejected for every int; no call reaches `M`.
				throw new ParameterError("Invalid value for parameter (logLocalInfo)");
			}
			else if (name == "logBi")
			{
				// 0 and above pass to the model, negatives throw.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_BI",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logBi)");
				}
			}
			else if (name == "logBiFreq")
			{
				// Same non-negative rule; a value such as 5 is forwarded unchanged.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_BI_FREQ",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logBiFreq)");
				}
			}
			else if (name == "intpntStartingPoint")
			{
				// The next four names all throw for any int value.
				throw new ParameterError("Invalid value for parameter (intpntStartingPoint)");
			}
			else if (name == "intpntNotInUse")
			{
				throw new ParameterError("Invalid value for parameter (intpntNotInUse)");
			}
			else if (name == "intpntScaling")
			{
				throw new ParameterError("Invalid value for parameter (intpntScaling)");
			}
			else if (name == "solveForm")
			{
				throw new ParameterError("Invalid value for parameter (solveForm)");
			}
			else if (name == "logIntpnt")
			{
				// Non-negative check, then the put under its key.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_INTPNT",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logIntpnt)");
				}
			}
			else if (name == "intpntMaxIterations")
			{
				// Accepts 0 upward; -1 throws before the model is touched.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_INTPNT_MAX_ITERATIONS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntMaxIterations)");
				}
			}
			else if (name == "intpntOffColTrh")
			{
				// Same 0 floor with no ceiling.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_INTPNT_OFF_COL_TRH",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntOffColTrh)");
				}
			}
			else if (name == "intpntOrderMethod")
			{
				// Rejecting branch; the value is never inspected.
				throw new ParameterError("Invalid value for parameter (intpntOrderMethod)");
			}
			else if (name == "intpntOrderGpNumSeeds")
			{
				// 0 and up forwarded, negatives rejected.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_INTPNT_ORDER_GP_NUM_SEEDS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntOrderGpNumSeeds)");
				}
			}
			else if (name == "requestIntpnt")
			{
				// The following run of names rejects every int.
				throw new ParameterError("Invalid value for parameter (requestIntpnt)");
			}
			else if (name == "intpntBasis")
			{
				throw new ParameterError("Invalid value for parameter (intpntBasis)");
			}
			else if (name == "biIgnoreMaxIter")
			{
				throw new ParameterError("Invalid value for parameter (biIgnoreMaxIter)");
			}
			else if (name == "biIgnoreNumError")
			{
				throw new ParameterError("Invalid value for parameter (biIgnoreNumError)");
			}
			else if (name == "concurrentDeterministic")
			{
				throw new ParameterError("Invalid value for parameter (concurrentDeterministic)");
			}
			else if (name == "intpntMaxNumCor")
			{
				// The cast is a no-op, as in the other int branches.
				int val = (int)value;
				// The floor here is -1, one below the 0 used by most int branches, so -1 passes
				// while -2 throws.
				if (-1 <= val)
				{
					M.Task_put_param("MSK_IPAR_INTPNT_MAX_NUM_COR",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntMaxNumCor)");
				}
			}
			else if (name == "presolveUse")
			{
				// No int is accepted for this name.
				throw new ParameterError("Invalid value for parameter (presolveUse)");
			}
			else if (name == "logPresolve")
			{
				// Non-negative values only.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_PRESOLVE",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logPresolve)");
				}
			}
			else if (name == "presolveLindepUse")
			{
				// Both of these names reject every int.
				throw new ParameterError("Invalid value for parameter (presolveLindepUse)");
			}
			else if (name == "presolveLindepNew")
			{
				throw new ParameterError("Invalid value for parameter (presolveLindepNew)");
			}
			else if (name == "presolveMaxNumPass")
			{
				// This branch has no range test at all.
				int val = (int)value;
				
				// Any int, negative or zero included, is forwarded unchanged, so only
				// `Task_put_param` itself can refuse it.
				M.Task_put_param("MSK_IPAR_PRESOLVE_MAX_NUM_PASS",val);
				return;
			}
			else if (name == "presolveEliminatorMaxNumTries")
			{
				// Another unchecked pass-through; there is no `ParameterError` path in this
				// branch.
				int val = (int)value;
				
				M.Task_put_param("MSK_IPAR_PRESOLVE_ELIMINATOR_MAX_NUM_TRIES",val);
				return;
			}
			else if (name == "presolveEliminatorMaxFill")
			{
				// Unchecked as well; for example, -7 reaches the put as -7.
				int val = (int)value;
				
				M.Task_put_param("MSK_IPAR_PRESOLVE_ELIMINATOR_MAX_FILL",val);
				return;
			}
			else if (name == "foldingUse")
			{
				// Both names throw for any int.
				throw new ParameterError("Invalid value for parameter (foldingUse)");
			}
			else if (name == "fixingMethod")
			{
				throw new ParameterError("Invalid value for parameter (fixingMethod)");
			}
			else if (name == "simPrimalCrash")
			{
				// Non-negative check, then the put.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_SIM_PRIMAL_CRASH",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simPrimalCrash)");
				}
			}
			else if (name == "logConcurrent")
			{
				// 0 and above accepted.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_CONCURRENT",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logConcurrent)");
				}
			}
			else if (name == "logSim")
			{
				// Same 0-floor rule.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_SIM",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logSim)");
				}
			}
			else if (name == "logSimFreq")
			{
				// Accepts any non-negative int.
				int val = (int)value;
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_SIM_FREQ",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logSimFreq)");
				}
			}
			else if (name == "simPrimalRestrictSelection")
			{
				// Bounded on both sides, unlike the open-ended non-negative branches around it.
				int val = (int)value;
				// Closed range from 0 to 100: 100 passes, 101 throws, and -1 throws.
				if (0 <= val && val <= 100)
				{
					M.Task_put_param("MSK_IPAR_SIM_PRIMAL_RESTRICT_SELECTION",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simPrimalRestrictSelection)");
				}
			}
			else if (name == "simPrimalSelection")
			{
				// Rejected for every int.
				throw new ParameterError("Invalid value for parameter (simPrimalSelection)");
			}
			else if (name == "simDualRestrictSelection")
			{
				int val = (int)value;
				// Same 0 to 100 inclusive range as the primal counterpart above: 100 passes, 101
				// throws.
				if (0 <= val && val <= 100)
				{
					M.Task_put_param("MSK_IPAR_SIM_DUAL_RESTRICT_SELECTION",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simDualRestrictSelection)");
				}
			}
			else if (name == "simDualSelection")
			{
				// No int accepted.
				throw new ParameterError("Invalid value for parameter (simDualSelection)");
			}
			else if (name == "simMaxIterations")
			{
				int val = (int)value;
				// Non-negative int forwarded.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_SIM_MAX_ITERATIONS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simMaxIterations)");
				}
			}
			else if (name == "simHotstartLu")
			{
				// Throws for any int.
				throw new ParameterError("Invalid value for parameter (simHotstartLu)");
			}
			else if (name == "simRefactorFreq")
			{
				int val = (int)value;
				// 0 and above pass.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_SIM_REFACTOR_FREQ",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simRefactorFreq)");
				}
			}
			else if (name == "simSeed")
			{
				int val = (int)value;
				// Closed range from 0 to 32749 inclusive: 32749 passes, while 32750 and -1 throw.
				if (0 <= val && val <= 32749)
				{
					M.Task_put_param("MSK_IPAR_SIM_SEED",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simSeed)");
				}
			}
			else if (name == "mioMode")
			{
				// Rejecting branch.
				throw new ParameterError("Invalid value for parameter (mioMode)");
			}
			else if (name == "logMio")
			{
				int val = (int)value;
				// Non-negative check.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_MIO",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logMio)");
				}
			}
			else if (name == "logMioFreq")
			{
				// No range test: any int goes to the put.
				int val = (int)value;
				
				M.Task_put_param("MSK_IPAR_LOG_MIO_FREQ",val);
				return;
			}
			else if (name == "mioMaxNumRelaxs")
			{
				// The next three accepting branches (`mioMaxNumRelaxs`, `mioMaxNumBranches`,
				// `mioMaxNumRestarts`) follow different rules. `mioMaxNumRelaxs` and
				// `mioMaxNumBranches` forward any int, while `mioMaxNumRestarts` requires 0 or
				// more.
				int val = (int)value;
				
				M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_RELAXS",val);
				return;
			}
			else if (name == "mioMaxNumBranches")
			{
				int val = (int)value;
				
				M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_BRANCHES",val);
				return;
			}
			else if (name == "mioMaxNumRestarts")
			{
				int val = (int)value;
				// Non-negative only; -1 throws.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_RESTARTS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioMaxNumRestarts)");
				}
			}
			else if (name == "mioMaxNumRootCutRounds")
			{
				int val = (int)value;
				// 0 and above accepted.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_ROOT_CUT_ROUNDS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioMaxNumRootCutRounds)");
				}
			}
			else if (name == "mioMaxNumSolutions")
			{
				// Unchecked pass-through of the int.
				int val = (int)value;
				
				M.Task_put_param("MSK_IPAR_MIO_MAX_NUM_SOLUTIONS",val);
				return;
			}
			else if (name == "mioNodeSelection")
			{
				// Both names throw for any int.
				throw new ParameterError("Invalid value for parameter (mioNodeSelection)");
			}
			else if (name == "mioVarSelection")
			{
				throw new ParameterError("Invalid value for parameter (mioVarSelection)");
			}
			else if (name == "mioMinRel")
			{
				int val = (int)value;
				// Non-negative check.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_MIO_MIN_REL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioMinRel)");
				}
			}
			else if (name == "mioHeuristicLevel")
			{
				// No bounds here, although the nearby level-style settings below are
				// range-checked.
				int val = (int)value;
				
				M.Task_put_param("MSK_IPAR_MIO_HEURISTIC_LEVEL",val);
				return;
			}
			else if (name == "mioProbingLevel")
			{
				int val = (int)value;
				// Closed range from -1 to 3, which gives five accepted values (-1, 0, 1, 2, 3); -2
				// and 4 throw.
				if (-1 <= val && val <= 3)
				{
					M.Task_put_param("MSK_IPAR_MIO_PROBING_LEVEL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioProbingLevel)");
				}
			}
			else if (name == "mioSymmetryLevel")
			{
				int val = (int)value;
				// Closed range from -1 to 4, which gives six accepted values; 5 throws.
				if (-1 <= val && val <= 4)
				{
					M.Task_put_param("MSK_IPAR_MIO_SYMMETRY_LEVEL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioSymmetryLevel)");
				}
			}
			else if (name == "mioDualRayAnalysisLevel")
			{
				int val = (int)value;
				// Closed range from -1 to 2: -1, 0, 1 and 2 pass.
				if (-1 <= val && val <= 2)
				{
					M.Task_put_param("MSK_IPAR_MIO_DUAL_RAY_ANALYSIS_LEVEL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioDualRayAnalysisLevel)");
				}
			}
			else if (name == "mioConflictAnalysisLevel")
			{
				int val = (int)value;
				// Same -1 to 2 range as the branch above.
				if (-1 <= val && val <= 2)
				{
					M.Task_put_param("MSK_IPAR_MIO_CONFLICT_ANALYSIS_LEVEL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioConflictAnalysisLevel)");
				}
			}
			else if (name == "mioPresolveAggregatorUse")
			{
				// Rejected for every int.
				throw new ParameterError("Invalid value for parameter (mioPresolveAggregatorUse)");
			}
			else if (name == "mioNumericalEmphasisLevel")
			{
				int val = (int)value;
				// Closed range from 0 to 2: 0, 1 and 2 pass, while 3 and -1 throw.
				if (0 <= val && val <= 2)
				{
					M.Task_put_param("MSK_IPAR_MIO_NUMERICAL_EMPHASIS_LEVEL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioNumericalEmphasisLevel)");
				}
			}
			else if (name == "mioMemoryEmphasisLevel")
			{
				int val = (int)value;
				// Only 0 and 1 satisfy this range.
				if (0 <= val && val <= 1)
				{
					M.Task_put_param("MSK_IPAR_MIO_MEMORY_EMPHASIS_LEVEL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioMemoryEmphasisLevel)");
				}
			}
			else if (name == "mioCutSelectionLevel")
			{
				int val = (int)value;
				// Closed range from -1 to 1: exactly three values, -1, 0 and 1, are accepted.
				if (-1 <= val && val <= 1)
				{
					M.Task_put_param("MSK_IPAR_MIO_CUT_SELECTION_LEVEL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioCutSelectionLevel)");
				}
			}
			else if (name == "mioVbDetectionLevel")
			{
				int val = (int)value;
				// Closed range from -1 to 2.
				if (-1 <= val && val <= 2)
				{
					M.Task_put_param("MSK_IPAR_MIO_VB_DETECTION_LEVEL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioVbDetectionLevel)");
				}
			}
			else if (name == "mioBranchDir")
			{
				// The next five names reject any int.
				throw new ParameterError("Invalid value for parameter (mioBranchDir)");
			}
			else if (name == "mioRootOptimizer")
			{
				throw new ParameterError("Invalid value for parameter (mioRootOptimizer)");
			}
			else if (name == "mioNodeOptimizer")
			{
				throw new ParameterError("Invalid value for parameter (mioNodeOptimizer)");
			}
			else if (name == "mioPerspectiveReformulate")
			{
				throw new ParameterError("Invalid value for parameter (mioPerspectiveReformulate)");
			}
			else if (name == "mioPropagateObjectiveConstraint")
			{
				throw new ParameterError("Invalid value for parameter (mioPropagateObjectiveConstraint)");
			}
			else if (name == "mioSeed")
			{
				int val = (int)value;
				// Non-negative only.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_MIO_SEED",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioSeed)");
				}
			}
			else if (name == "mioConicOuterApproximation")
			{
				// These three names throw for any int.
				throw new ParameterError("Invalid value for parameter (mioConicOuterApproximation)");
			}
			else if (name == "mioQcqoReformulationMethod")
			{
				throw new ParameterError("Invalid value for parameter (mioQcqoReformulationMethod)");
			}
			else if (name == "mioDataPermutationMethod")
			{
				throw new ParameterError("Invalid value for parameter (mioDataPermutationMethod)");
			}
			else if (name == "writeMpsFormat")
			{
				// Rejected for every int.
				throw new ParameterError("Invalid value for parameter (writeMpsFormat)");
			}
			else if (name == "writeLpLineWidth")
			{
				int val = (int)value;
				// The floor is 40 with no ceiling: 40 passes and 39 throws.
				if (40 <= val)
				{
					M.Task_put_param("MSK_IPAR_WRITE_LP_LINE_WIDTH",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (writeLpLineWidth)");
				}
			}
			else if (name == "writeLpFullObj")
			{
				// The following five names reject every int.
				throw new ParameterError("Invalid value for parameter (writeLpFullObj)");
			}
			else if (name == "writeLpIgnoreFreeConstraints")
			{
				throw new ParameterError("Invalid value for parameter (writeLpIgnoreFreeConstraints)");
			}
			else if (name == "writeJsonIndentation")
			{
				throw new ParameterError("Invalid value for parameter (writeJsonIndentation)");
			}
			else if (name == "infeasReportAuto")
			{
				throw new ParameterError("Invalid value for parameter (infeasReportAuto)");
			}
			else if (name == "licenseWait")
			{
				throw new ParameterError("Invalid value for parameter (licenseWait)");
			}
			else if (name == "licenseSuppressExpireWrns")
			{
				throw new ParameterError("Invalid value for parameter (licenseSuppressExpireWrns)");
			}
			else if (name == "licensePauseTime")
			{
				int val = (int)value;
				// Closed range from 0 to 1000000 inclusive: 1000000 passes and 1000001 throws.
				if (0 <= val && val <= 1000000)
				{
					M.Task_put_param("MSK_IPAR_LICENSE_PAUSE_TIME",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (licensePauseTime)");
				}
			}
			else if (name == "licenseDebug")
			{
				// Rejected for every int.
				throw new ParameterError("Invalid value for parameter (licenseDebug)");
			}
			else if (name == "log")
			{
				int val = (int)value;
				// Non-negative check.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (log)");
				}
			}
			else if (name == "logExpand")
			{
				int val = (int)value;
				// 0 and above forwarded.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_EXPAND",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logExpand)");
				}
			}
			else if (name == "logFile")
			{
				int val = (int)value;
				// Same 0 floor with no ceiling.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_FILE",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logFile)");
				}
			}
			else if (name == "logOrder")
			{
				int val = (int)value;
				// Non-negative only.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_LOG_ORDER",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logOrder)");
				}
			}
			else if (name == "simScaling")
			{
				// Both names throw for any int.
				throw new ParameterError("Invalid value for parameter (simScaling)");
			}
			else if (name == "simScalingMethod")
			{
				throw new ParameterError("Invalid value for parameter (simScalingMethod)");
			}
			else if (name == "simPrimalPhaseoneMethod")
			{
				int val = (int)value;
				// Closed range from 0 to 10: 10 passes and 11 throws.
				if (0 <= val && val <= 10)
				{
					M.Task_put_param("MSK_IPAR_SIM_PRIMAL_PHASEONE_METHOD",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simPrimalPhaseoneMethod)");
				}
			}
			else if (name == "simDualPhaseoneMethod")
			{
				int val = (int)value;
				// Same 0 to 10 range as the primal branch above.
				if (0 <= val && val <= 10)
				{
					M.Task_put_param("MSK_IPAR_SIM_DUAL_PHASEONE_METHOD",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simDualPhaseoneMethod)");
				}
			}
			else if (name == "simMaxNumSetbacks")
			{
				int val = (int)value;
				// Non-negative check.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_SIM_MAX_NUM_SETBACKS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simMaxNumSetbacks)");
				}
			}
			else if (name == "simHotstart")
			{
				// The next five names reject every int.
				throw new ParameterError("Invalid value for parameter (simHotstart)");
			}
			else if (name == "simBasisFactorUse")
			{
				throw new ParameterError("Invalid value for parameter (simBasisFactorUse)");
			}
			else if (name == "simPrecisionBoost")
			{
				throw new ParameterError("Invalid value for parameter (simPrecisionBoost)");
			}
			else if (name == "simCache")
			{
				throw new ParameterError("Invalid value for parameter (simCache)");
			}
			else if (name == "simDegen")
			{
				throw new ParameterError("Invalid value for parameter (simDegen)");
			}
			else if (name == "simDualCrash")
			{
				int val = (int)value;
				// 0 and above accepted.
				if (0 <= val)
				{
					M.Task_put_param("MSK_IPAR_SIM_DUAL_CRASH",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simDualCrash)");
				}
			}
			else if (name == "ptfWriteSolutions")
			{
				// The following seven names reject any int.
				throw new ParameterError("Invalid value for parameter (ptfWriteSolutions)");
			}
			else if (name == "ptfWriteParameters")
			{
				throw new ParameterError("Invalid value for parameter (ptfWriteParameters)");
			}
			else if (name == "ptfWriteSinglePsdTerms")
			{
				throw new ParameterError("Invalid value for parameter (ptfWriteSinglePsdTerms)");
			}
			else if (name == "mioCutCmir")
			{
				throw new ParameterError("Invalid value for parameter (mioCutCmir)");
			}
			else if (name == "mioCutClique")
			{
				throw new ParameterError("Invalid value for parameter (mioCutClique)");
			}
			else if (name == "mioCutImpliedBound")
			{
				throw new ParameterError("Invalid value for parameter (mioCutImpliedBound)");
			}
			else if (name == "mioCutKnapsackCover")
			{
				throw new ParameterError("Invalid value for parameter (mioCutKnapsackCover)");
			}
			else if (name == "mioCutGmi")
			{
				throw new ParameterError("Invalid value for parameter (mioCutGmi)");
			}
			else if (name == "mioCutLipro")
			{
				throw new ParameterError("Invalid value for parameter (mioCutLipro)");
			}
			else if (name == "mioConstructSol")
			{
				throw new ParameterError("Invalid value for parameter (mioConstructSol)");
			}
			else if (name == "presolveLindepRelWorkTrh")
			{
				// Unchecked: the int is forwarded as given.
				int val = (int)value;
				
				M.Task_put_param("MSK_IPAR_PRESOLVE_LINDEP_REL_WORK_TRH",val);
				return;
			}
			else if (name == "presolveLindepAbsWorkTrh")
			{
				// Also unchecked.
				int val = (int)value;
				
				M.Task_put_param("MSK_IPAR_PRESOLVE_LINDEP_ABS_WORK_TRH",val);
				return;
			}
			else if (name == "cacheLicense")
			{
				// These four names throw for any int.
				throw new ParameterError("Invalid value for parameter (cacheLicense)");
			}
			else if (name == "intpntRegularizationUse")
			{
				throw new ParameterError("Invalid value for parameter (intpntRegularizationUse)");
			}
			else if (name == "simSwitchOptimizer")
			{
				throw new ParameterError("Invalid value for parameter (simSwitchOptimizer)");
			}
			else if (name == "autoSortABeforeOpt")
			{
				throw new ParameterError("Invalid value for parameter (autoSortABeforeOpt)");
			}
			else if (name == "mioRinsMaxNodes")
			{
				int val = (int)value;
				// The -1 floor admits -1; -2 throws, and there is no upper bound.
				if (-1 <= val)
				{
					M.Task_put_param("MSK_IPAR_MIO_RINS_MAX_NODES",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioRinsMaxNodes)");
				}
			}
			else if (name == "mioRensMaxNodes")
			{
				int val = (int)value;
				// Same -1 floor.
				if (-1 <= val)
				{
					M.Task_put_param("MSK_IPAR_MIO_RENS_MAX_NODES",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioRensMaxNodes)");
				}
			}
			else if (name == "mioCrossoverMaxNodes")
			{
				int val = (int)value;
				// -1 and above pass.
				if (-1 <= val)
				{
					M.Task_put_param("MSK_IPAR_MIO_CROSSOVER_MAX_NODES",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioCrossoverMaxNodes)");
				}
			}
			else if (name == "mioOptFaceMaxNodes")
			{
				int val = (int)value;
				// -1 and above pass.
				if (-1 <= val)
				{
					M.Task_put_param("MSK_IPAR_MIO_OPT_FACE_MAX_NODES",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioOptFaceMaxNodes)");
				}
			}
			else if (name == "mioFeaspumpLevel")
			{
				int val = (int)value;
				// Closed range from -1 to 2.
				if (-1 <= val && val <= 2)
				{
					M.Task_put_param("MSK_IPAR_MIO_FEASPUMP_LEVEL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioFeaspumpLevel)");
				}
			}
			else if (name == "mioIndependentBlockLevel")
			{
				int val = (int)value;
				// Closed range from -1 to 3: 3 passes and 4 throws.
				if (-1 <= val && val <= 3)
				{
					M.Task_put_param("MSK_IPAR_MIO_INDEPENDENT_BLOCK_LEVEL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioIndependentBlockLevel)");
				}
			}
			else if (name == "remoteUseCompression")
			{
				// Rejected for every int.
				throw new ParameterError("Invalid value for parameter (remoteUseCompression)");
			}
			else if (name == "semidefiniteTolApprox")
			{
				// This is the first double branch. The int widens to double exactly, since every
				// int value can be held in a double without loss, and the key moves to the
				// `MSK_DPAR_` family.
				double val = (double)value;
				// With an int input, 0 fails because 0 < 1e-15, so the smallest accepted value is
				// 1.
				if (1e-15 <= val)
				{
					M.Task_put_param("MSK_DPAR_SEMIDEFINITE_TOL_APPROX",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (semidefiniteTolApprox)");
				}
			}
			else if (name == "optimizerMaxTime")
			{
				// No bounds: any int, negative included, is widened and forwarded.
				double val = (double)value;
				
				M.Task_put_param("MSK_DPAR_OPTIMIZER_MAX_TIME",val);
				return;
			}
			else if (name == "logSimFreqTicks")
			{
				double val = (double)value;
				// The -1.0 floor means -1 passes and -2 throws.
				if (-1.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_LOG_SIM_FREQ_TICKS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (logSimFreqTicks)");
				}
			}
			else if (name == "heartbeatSimFreqTicks")
			{
				double val = (double)value;
				// Same -1.0 floor as the branch above.
				if (-1.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_HEARTBEAT_SIM_FREQ_TICKS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (heartbeatSimFreqTicks)");
				}
			}
			else if (name == "optimizerMaxTicks")
			{
				// Unchecked double pass-through.
				double val = (double)value;
				
				M.Task_put_param("MSK_DPAR_OPTIMIZER_MAX_TICKS",val);
				return;
			}
			else if (name == "lowerObjCut")
			{
				// The next four objective-cut branches forward the widened value with no range
				// test.
				double val = (double)value;
				
				M.Task_put_param("MSK_DPAR_LOWER_OBJ_CUT",val);
				return;
			}
			else if (name == "upperObjCut")
			{
				double val = (double)value;
				
				M.Task_put_param("MSK_DPAR_UPPER_OBJ_CUT",val);
				return;
			}
			else if (name == "upperObjCutFiniteTrh")
			{
				double val = (double)value;
				
				M.Task_put_param("MSK_DPAR_UPPER_OBJ_CUT_FINITE_TRH",val);
				return;
			}
			else if (name == "lowerObjCutFiniteTrh")
			{
				double val = (double)value;
				
				M.Task_put_param("MSK_DPAR_LOWER_OBJ_CUT_FINITE_TRH",val);
				return;
			}
			else if (name == "intpntTolRelGap")
			{
				double val = (double)value;
				// A floor of 1e-14 makes 1 the smallest int accepted; 0 throws.
				if (1e-14 <= val)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_REL_GAP",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolRelGap)");
				}
			}
			else if (name == "intpntTolStepSize")
			{
				double val = (double)value;
				// Among ints, only 0 and 1 lie in the closed range [0.0, 1.0].
				if (0.0 <= val && val <= 1.0)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_STEP_SIZE",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolStepSize)");
				}
			}
			else if (name == "simLuTolRelPiv")
			{
				double val = (double)value;
				// No int lies in [1e-06, 0.999999], because 0 is below it and 1 is above it, so
				// every call for this name ends in `ParameterError`.
				if (1e-06 <= val && val <= 0.999999)
				{
					M.Task_put_param("MSK_DPAR_SIM_LU_TOL_REL_PIV",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simLuTolRelPiv)");
				}
			}
			else if (name == "intpntTolRelStep")
			{
				double val = (double)value;
				// The same holds for [0.0001, 0.999999]: no int falls inside, so this branch
				// throws for every int argument.
				if (0.0001 <= val && val <= 0.999999)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_REL_STEP",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolRelStep)");
				}
			}
			else if (name == "intpntTolPath")
			{
				double val = (double)value;
				// Only 0 passes; 1 exceeds 0.9999.
				if (0.0 <= val && val <= 0.9999)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_PATH",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolPath)");
				}
			}
			else if (name == "intpntTolPfeas")
			{
				double val = (double)value;
				// Any non-negative int passes.
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_PFEAS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolPfeas)");
				}
			}
			else if (name == "intpntTolDfeas")
			{
				double val = (double)value;
				// Non-negative only.
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_DFEAS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolDfeas)");
				}
			}
			else if (name == "intpntTolMuRed")
			{
				double val = (double)value;
				// Only 0 and 1 pass.
				if (0.0 <= val && val <= 1.0)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_MU_RED",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolMuRed)");
				}
			}
			else if (name == "intpntTolNearRel")
			{
				double val = (double)value;
				// A 1.0 floor: 0 throws, while 1 and above pass.
				if (1.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_NEAR_REL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolNearRel)");
				}
			}
			else if (name == "intpntTolInfeas")
			{
				double val = (double)value;
				// Only 0 and 1 pass.
				if (0.0 <= val && val <= 1.0)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_INFEAS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolInfeas)");
				}
			}
			else if (name == "intpntCoTolRelGap")
			{
				double val = (double)value;
				// The four co-tolerance branches with [0.0, 1.0] ranges each accept only 0 and 1
				// from an int.
				if (0.0 <= val && val <= 1.0)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_REL_GAP",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntCoTolRelGap)");
				}
			}
			else if (name == "intpntCoTolPfeas")
			{
				double val = (double)value;
				if (0.0 <= val && val <= 1.0)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_PFEAS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntCoTolPfeas)");
				}
			}
			else if (name == "intpntCoTolDfeas")
			{
				double val = (double)value;
				if (0.0 <= val && val <= 1.0)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_DFEAS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntCoTolDfeas)");
				}
			}
			else if (name == "intpntCoTolMuRed")
			{
				double val = (double)value;
				if (0.0 <= val && val <= 1.0)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_MU_RED",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntCoTolMuRed)");
				}
			}
			else if (name == "intpntCoTolNearRel")
			{
				double val = (double)value;
				// A 1.0 floor, matching the non-co variant above.
				if (1.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_NEAR_REL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntCoTolNearRel)");
				}
			}
			else if (name == "intpntCoTolInfeas")
			{
				double val = (double)value;
				// Only 0 and 1 pass.
				if (0.0 <= val && val <= 1.0)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_CO_TOL_INFEAS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntCoTolInfeas)");
				}
			}
			else if (name == "intpntTolPsafe")
			{
				double val = (double)value;
				// A floor of 0.0001 leaves 1 as the smallest accepted int.
				if (0.0001 <= val)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_PSAFE",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolPsafe)");
				}
			}
			else if (name == "intpntTolDsafe")
			{
				double val = (double)value;
				// Same floor as the branch above.
				if (0.0001 <= val)
				{
					M.Task_put_param("MSK_DPAR_INTPNT_TOL_DSAFE",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (intpntTolDsafe)");
				}
			}
			else if (name == "mioMaxTime")
			{
				// Unchecked double pass-through.
				double val = (double)value;
				
				M.Task_put_param("MSK_DPAR_MIO_MAX_TIME",val);
				return;
			}
			else if (name == "mioRelGapConst")
			{
				double val = (double)value;
				// A 1e-15 floor: 0 throws and 1 passes.
				if (1e-15 <= val)
				{
					M.Task_put_param("MSK_DPAR_MIO_REL_GAP_CONST",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioRelGapConst)");
				}
			}
			else if (name == "mioTolRelGap")
			{
				double val = (double)value;
				// Any non-negative int passes.
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_MIO_TOL_REL_GAP",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioTolRelGap)");
				}
			}
			else if (name == "mioTolAbsGap")
			{
				double val = (double)value;
				// Non-negative only.
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_MIO_TOL_ABS_GAP",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioTolAbsGap)");
				}
			}
			else if (name == "mioTolAbsRelaxInt")
			{
				double val = (double)value;
				// A 1e-09 floor: 0 throws and 1 passes.
				if (1e-09 <= val)
				{
					M.Task_put_param("MSK_DPAR_MIO_TOL_ABS_RELAX_INT",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioTolAbsRelaxInt)");
				}
			}
			else if (name == "mioDjcMaxBigm")
			{
				double val = (double)value;
				// Non-negative only.
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_MIO_DJC_MAX_BIGM",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioDjcMaxBigm)");
				}
			}
			else if (name == "mioCliqueTableSizeFactor")
			{
				double val = (double)value;
				// A -1.0 floor: -1 passes and -2 throws.
				if (-1.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_MIO_CLIQUE_TABLE_SIZE_FACTOR",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioCliqueTableSizeFactor)");
				}
			}
			else if (name == "simPrecisionScalingNormal")
			{
				double val = (double)value;
				// A 1.0 floor: 1 and above pass.
				if (1.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_SIM_PRECISION_SCALING_NORMAL",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simPrecisionScalingNormal)");
				}
			}
			else if (name == "simPrecisionScalingExtended")
			{
				double val = (double)value;
				// Same 1.0 floor.
				if (1.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_SIM_PRECISION_SCALING_EXTENDED",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simPrecisionScalingExtended)");
				}
			}
			else if (name == "basisTolX")
			{
				double val = (double)value;
				// A 1e-09 floor: the smallest int accepted is 1.
				if (1e-09 <= val)
				{
					M.Task_put_param("MSK_DPAR_BASIS_TOL_X",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (basisTolX)");
				}
			}
			else if (name == "basisTolS")
			{
				double val = (double)value;
				// Same 1e-09 floor.
				if (1e-09 <= val)
				{
					M.Task_put_param("MSK_DPAR_BASIS_TOL_S",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (basisTolS)");
				}
			}
			else if (name == "basisRelTolS")
			{
				double val = (double)value;
				// Non-negative only.
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_BASIS_REL_TOL_S",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (basisRelTolS)");
				}
			}
			else if (name == "presolveTolX")
			{
				double val = (double)value;
				// The presolve tolerances from here through `presolveTolRelLindep` all accept any
				// non-negative int.
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_X",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (presolveTolX)");
				}
			}
			else if (name == "presolveTolPrimalInfeasPerturbation")
			{
				double val = (double)value;
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_PRIMAL_INFEAS_PERTURBATION",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (presolveTolPrimalInfeasPerturbation)");
				}
			}
			else if (name == "presolveTolDualInfeasPerturbation")
			{
				double val = (double)value;
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_DUAL_INFEAS_PERTURBATION",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (presolveTolDualInfeasPerturbation)");
				}
			}
			else if (name == "presolveTolS")
			{
				double val = (double)value;
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_S",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (presolveTolS)");
				}
			}
			else if (name == "presolveTolAbsLindep")
			{
				double val = (double)value;
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_ABS_LINDEP",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (presolveTolAbsLindep)");
				}
			}
			else if (name == "presolveTolRelLindep")
			{
				double val = (double)value;
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_PRESOLVE_TOL_REL_LINDEP",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (presolveTolRelLindep)");
				}
			}
			else if (name == "foldingTolEq")
			{
				double val = (double)value;
				// Non-negative only.
				if (0.0 <= val)
				{
					M.Task_put_param("MSK_DPAR_FOLDING_TOL_EQ",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (foldingTolEq)");
				}
			}
			else if (name == "simplexAbsTolPiv")
			{
				double val = (double)value;
				// A 1e-12 floor: 0 throws and 1 passes.
				if (1e-12 <= val)
				{
					M.Task_put_param("MSK_DPAR_SIMPLEX_ABS_TOL_PIV",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (simplexAbsTolPiv)");
				}
			}
			else if (name == "mioTolFeas")
			{
				double val = (double)value;
				// The range [1e-09, 0.001] holds no int, so every int argument for this name
				// throws.
				if (1e-09 <= val && val <= 0.001)
				{
					M.Task_put_param("MSK_DPAR_MIO_TOL_FEAS",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioTolFeas)");
				}
			}
			else if (name == "mioTolRelDualBoundImprovement")
			{
				double val = (double)value;
				// Only 0 and 1 pass.
				if (0.0 <= val && val <= 1.0)
				{
					M.Task_put_param("MSK_DPAR_MIO_TOL_REL_DUAL_BOUND_IMPROVEMENT",val);
					
					return;
				}
				else
				{
					throw new ParameterError("Invalid value for parameter (mioTolRelDualBoundImprovement)");
				}
			}
			else if (name == "dataFileName")
			{
				// These last four names also accept no int value.
				throw new ParameterError("Invalid value for parameter (dataFileName)");
			}
			else if (name == "remoteOptserverHost")
			{
				throw new ParameterError("Invalid value for parameter (remoteOptserverHost)");
			}
			else if (name == "remoteTlsCertPath")
			{
				throw new ParameterError("Invalid value for parameter (remoteTlsCertPath)");
			}
			else if (name == "remoteTlsCert")
			{
				throw new ParameterError("Invalid value for parameter (remoteTlsCert)");
			}
			
			// Reached only when no branch matched, because every matched branch either returns or
			// throws. Arriving here means `name` equals none of the listed strings, which includes
			// a null `name`.
			throw new ParameterError("Unknown parameter");
		}
	}
}
