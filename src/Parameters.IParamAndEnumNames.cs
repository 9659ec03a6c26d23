/*
 * Maps the text names of option and enumeration values to integer codes through private static
 * lookup methods on the partial Parameters class, one method per family of values. Each method
 * compares its argument against a fixed list of names in order, returns the code paired with the
 * first name that equals it, and returns -1 if none does. The methods share no state and need no
 * call order, so any of them can be called on its own. The same name can give different codes in
 * different families, so a caller must use the method for the family the name comes from.
 */
using System;

namespace evnerel
{
    namespace fusion
    {
        /// <summary>
        /// Methods for converting between parameters and strings.
        /// </summary>
        public partial class Parameters
        {
            /// <summary>Convert the name of a ProStaClass value to its\nrepresentation.</summary>
            private static int String_to_prosta_value(String v)
            {
                // String == is an ordinal, case-sensitive comparison of whole strings, so
                // "Unknown" or "unknown " does not match and falls through to -1. A null argument
                // is unequal to every literal, so it also returns -1 without throwing.
                if (v == "unknown") { return 0; }
                if (v == "primAndDualFeas") { return 1; }
                if (v == "primFeas") { return 2; }
                if (v == "dualFeas") { return 3; }
                if (v == "primInfeas") { return 4; }
                if (v == "dualInfeas") { return 5; }
                if (v == "primAndDualInfeas") { return 6; }
                if (v == "illPosed") { return 7; }
                if (v == "primInfeasOrUnbounded") { return 8; }
                // -1 is the not-found result that each lookup here ends with. It lies outside this
                // method's codes 0 through 8, so a caller can test for it directly before using
                // the code.
                return -1;
            }

            /// <summary>Convert the name of a ProblemtypeClass value to its\nrepresentation.</summary>
            private static int String_to_problemtype_value(String v)
            {
                // Here the codes follow the order of the checks, from 0 for "lo" to 4 for "mixed".
                // "conic" gives 3 here but 1 in String_to_optimizertype_value, so a code only has
                // meaning within its own family.
                if (v == "lo") { return 0; }
                if (v == "qo") { return 1; }
                if (v == "qcqo") { return 2; }
                if (v == "conic") { return 3; }
                if (v == "mixed") { return 4; }
                // Any other text reaches this line, including the empty string and names from
                // other families such as "var".
                return -1;
            }

            /// <summary>Convert the name of a ProblemitemClass value to its\nrepresentation.</summary>
            private static int String_to_problemitem_value(String v)
            {
                // "var" gives 0 here, but names are compared exactly, so plural or capitalised
                // forms such as "vars" or "Var" return -1.
                if (v == "var") { return 0; }
                if (v == "con") { return 1; }
                if (v == "cone") { return 2; }
                return -1;
            }

            /// <summary>Convert the name of a ParametertypeClass value to its\nrepresentation.</summary>
            private static int String_to_parametertype_value(String v)
            {
                // Names are matched as written, internal capitals included: "douType" gives 1,
                // while "doutype" or "DouType" fall through to -1.
                if (v == "invalidType") { return 0; }
                if (v == "douType") { return 1; }
                if (v == "intType") { return 2; }
                if (v == "strType") { return 3; }
                return -1;
            }

            /// <summary>Convert the name of a FixingmethodClass value to its\nrepresentation.</summary>
            private static int String_to_fixingmethod_value(String v)
            {
                // Codes run 0 to 3 in check order. "roundAndPerturb" is its own entry and is not
                // built from "round" and "perturb", because == compares whole strings.
                if (v == "perturb") { return 0; }
                if (v == "round") { return 1; }
                if (v == "roundAndPerturb") { return 2; }
                if (v == "direct") { return 3; }
                return -1;
            }

            /// <summary>Convert the name of a FoldingmodeClass value to its\nrepresentation.</summary>
            private static int String_to_foldingmode_value(String v)
            {
                // "off" gives 0 here, as it does in String_to_presolvemode_value and
                // String_to_onoffkey_value. "free" gives 1 here but 2 in
                // String_to_presolvemode_value.
                if (v == "off") { return 0; }
                if (v == "free") { return 1; }
                if (v == "force") { return 2; }
                return -1;
            }

            /// <summary>Convert the name of a PresolvemodeClass value to its\nrepresentation.</summary>
            private static int String_to_presolvemode_value(String v)
            {
                // Unlike String_to_foldingmode_value, "on" takes code 1 and "free" comes last with
                // 2. Using one family's lookup for the other would return the wrong code for
                // "free" and -1 for "on" or "force".
                if (v == "off") { return 0; }
                if (v == "on") { return 1; }
                if (v == "free") { return 2; }
                return -1;
            }

            /// <summary>Convert the name of a OrderingtypeClass value to its\nrepresentation.</summary>
            private static int String_to_orderingtype_value(String v)
            {
                // "free" gives 0 in this family. "none" is checked last and gives 5, while "none"
                // gives 0 in String_to_miocontsoltype_value and 1 in
                // String_to_miqcqoreformmethod_value.
                if (v == "free") { return 0; }
                if (v == "appminloc") { return 1; }
                if (v == "experimental") { return 2; }
                if (v == "tryGraphpar") { return 3; }
                if (v == "forceGraphpar") { return 4; }
                if (v == "none") { return 5; }
                return -1;
            }

            /// <summary>Convert the name of a OptimizertypeClass value to its\nrepresentation.</summary>
            private static int String_to_optimizertype_value(String v)
            {
                // These codes do not follow the order of the checks. The ten distinct names cover
                // each code from 0 to 9 exactly once, with "concurrent" giving 0 and
                // "primalSimplex" giving 9. Reordering the lines changes no result, because each
                // name appears once; what matters is which code is paired with which name.
                if (v == "free") { return 4; }
                if (v == "intpnt") { return 6; }
                if (v == "deprecatedIntpnt") { return 2; }
                if (v == "conic") { return 1; }
                if (v == "primalSimplex") { return 9; }
                if (v == "dualSimplex") { return 3; }
                if (v == "primalDualSimplex") { return 8; }
                if (v == "freeSimplex") { return 5; }
                if (v == "concurrent") { return 0; }
                if (v == "mixedInt") { return 7; }
                return -1;
            }

            /// <summary>Convert the name of a OnoffkeyClass value to its\nrepresentation.</summary>
            private static int String_to_onoffkey_value(String v)
            {
                // "on" is checked first but gives 1. Tracing "off": the first comparison fails,
                // the second matches, and 0 is returned. Any other text, such as "yes" or "1",
                // gives -1.
                if (v == "on") { return 1; }
                if (v == "off") { return 0; }
                return -1;
            }

            /// <summary>Convert the name of a ObjsenseClass value to its\nrepresentation.</summary>
            private static int String_to_objsense_value(String v)
            {
                // "minimize" gives 0 and "maximize" gives 1. Abbreviations such as "min" or "max"
                // are not listed, so they return -1.
                if (v == "minimize") { return 0; }
                if (v == "maximize") { return 1; }
                return -1;
            }

            /// <summary>Convert the name of a MpsformatClass value to its\nrepresentation.</summary>
            private static int String_to_mpsformat_value(String v)
            {
                // Codes 0 to 3 follow the check order. "free" gives 2 here, one more example of a
                // shared name with a different code in each family.
                if (v == "strict") { return 0; }
                if (v == "relaxed") { return 1; }
                if (v == "free") { return 2; }
                if (v == "cplex") { return 3; }
                return -1;
            }

            /// <summary>Convert the name of a MiovarseltypeClass value to its\nrepresentation.</summary>
            private static int String_to_miovarseltype_value(String v)
            {
                // "pseudocost" gives 1 here but 7 in String_to_branchdir_value, so the result
                // depends on which lookup is called and not only on the text.
                if (v == "free") { return 0; }
                if (v == "pseudocost") { return 1; }
                if (v == "strong") { return 2; }
                return -1;
            }

            /// <summary>Convert the name of a MionodeseltypeClass value to its\nrepresentation.</summary>
            private static int String_to_mionodeseltype_value(String v)
            {
                // Four names with codes 0 to 3 in check order. "first" and "best" are whole-word
                // matches only.
                if (v == "free") { return 0; }
                if (v == "first") { return 1; }
                if (v == "best") { return 2; }
                if (v == "pseudo") { return 3; }
                return -1;
            }

            /// <summary>Convert the name of a MiomodeClass value to its\nrepresentation.</summary>
            private static int String_to_miomode_value(String v)
            {
                // Only two names are accepted. "ignored" gives 0 and "satisfied" gives 1; anything
                // else is -1.
                if (v == "ignored") { return 0; }
                if (v == "satisfied") { return 1; }
                return -1;
            }

            /// <summary>Convert the name of a MiocontsoltypeClass value to its\nrepresentation.</summary>
            private static int String_to_miocontsoltype_value(String v)
            {
                // "none" gives 0 here and "itgRel" gives 3. "itg" is checked before "itgRel", but
                // because == needs the whole string to match, "itgRel" never matches the shorter
                // entry.
                if (v == "none") { return 0; }
                if (v == "root") { return 1; }
                if (v == "itg") { return 2; }
                if (v == "itgRel") { return 3; }
                return -1;
            }

            /// <summary>Convert the name of a MiodatapermmethodClass value to its\nrepresentation.</summary>
            private static int String_to_miodatapermmethod_value(String v)
            {
                // Codes 0 to 2 follow the check order. Note the capital S in "cyclicShift":
                // "cyclicshift" returns -1.
                if (v == "none") { return 0; }
                if (v == "cyclicShift") { return 1; }
                if (v == "random") { return 2; }
                return -1;
            }

            /// <summary>Convert the name of a MiqcqoreformmethodClass value to its\nrepresentation.</summary>
            private static int String_to_miqcqoreformmethod_value(String v)
            {
                // "free" gives 0 and "none" gives 1 here, whereas "none" gives 0 in
                // String_to_miocontsoltype_value. The six names run 0 to 5 in check order.
                if (v == "free") { return 0; }
                if (v == "none") { return 1; }
                if (v == "linearization") { return 2; }
                if (v == "eigenValMethod") { return 3; }
                if (v == "diagSdp") { return 4; }
                if (v == "relaxSdp") { return 5; }
                return -1;
            }

            /// <summary>Convert the name of a BranchdirClass value to its\nrepresentation.</summary>
            private static int String_to_branchdir_value(String v)
            {
                // Eight names map to 0 through 7 in check order, from "free" to "pseudocost".
                // "rootLp" must keep its capital L to match.
                if (v == "free") { return 0; }
                if (v == "up") { return 1; }
                if (v == "down") { return 2; }
                if (v == "near") { return 3; }
                if (v == "far") { return 4; }
                if (v == "rootLp") { return 5; }
                if (v == "guided") { return 6; }
                if (v == "pseudocost") { return 7; }
                return -1;
            }

            /// <summary>Convert the name of a IparamClass value to its\nrepresentation.</summary>
            private static int String_to_iparam_value(String v)
            {
                // This is the longest lookup. Names are tested one at a time in the listed order,
                // so a found name costs as many comparisons as its position, and an unknown name
                // is compared with every entry before it gets -1. Codes are not in check order:
                // "autoUpdateSolInfo" at the top gives 3, and "anaSolBasis" near the end gives 0.
                if (v == "autoUpdateSolInfo") { return 3; }
                if (v == "removeUnusedSolutions") { return 132; }
                if (v == "intpntHotstart") { return 19; }
                if (v == "numThreads") { return 99; }
                if (v == "timingLevel") { return 164; }
                if (v == "mtSpincount") { return 97; }
                if (v == "maxNumWarnings") { return 55; }
                // The name "optimizer" gives 109 here but 58 in String_to_internal_iinf_value. The
                // two tables cannot be merged into one lookup without losing one of these codes.
                if (v == "optimizer") { return 109; }
                if (v == "simPrecision") { return 148; }
                if (v == "simSolutionRefinement") { return 158; }
                if (v == "biMaxIterations") { return 7; }
                if (v == "licenseTrhExpiryWrn") { return 32; }
                if (v == "logIncludeSummary") { return 43; }
                if (v == "logCutSecondOpt") { return 39; }
                if (v == "logAnaPro") { return 35; }
                if (v == "logLocalInfo") { return 46; }
                if (v == "logBi") { return 36; }
                if (v == "logBiFreq") { return 37; }
                if (v == "intpntStartingPoint") { return 28; }
                if (v == "intpntNotInUse") { return 22; }
                if (v == "intpntScaling") { return 27; }
                if (v == "solveForm") { return 163; }
                if (v == "logIntpnt") { return 45; }
                if (v == "intpntMaxIterations") { return 20; }
                if (v == "intpntOffColTrh") { return 23; }
                if (v == "intpntOrderMethod") { return 25; }
                if (v == "intpntOrderGpNumSeeds") { return 24; }
                if (v == "requestIntpnt") { return 133; }
                if (v == "intpntBasis") { return 18; }
                if (v == "biIgnoreMaxIter") { return 5; }
                if (v == "biIgnoreNumError") { return 6; }
                if (v == "concurrentDeterministic") { return 10; }
                if (v == "intpntMaxNumCor") { return 21; }
                if (v == "presolveUse") { return 120; }
                if (v == "logPresolve") { return 50; }
                if (v == "presolveLindepUse") { return 117; }
                if (v == "presolveLindepNew") { return 115; }
                if (v == "presolveMaxNumPass") { return 118; }
                if (v == "presolveEliminatorMaxNumTries") { return 113; }
                if (v == "presolveEliminatorMaxFill") { return 112; }
                if (v == "presolveMaxNumReductions") { return 119; }
                if (v == "foldingUse") { return 13; }
                if (v == "fixingRequireFeas") { return 12; }
                // "fixingMethod" gives 11 in this table. It is a different string from the
                // "perturb", "round" and similar names that String_to_fixingmethod_value accepts,
                // so the two lookups never compete for the same input.
                if (v == "fixingMethod") { return 11; }
                if (v == "simDetectPwl") { return 139; }
                if (v == "simPrimalCrash") { return 150; }
                if (v == "logConcurrent") { return 38; }
                if (v == "logSim") { return 53; }
                if (v == "logSimFreq") { return 54; }
                if (v == "simPrimalRestrictSelection") { return 152; }
                if (v == "simPrimalSelection") { return 153; }
                if (v == "simDualRestrictSelection") { return 142; }
                if (v == "simDualSelection") { return 143; }
                if (v == "simMaxIterations") { return 146; }
                if (v == "simHotstartLu") { return 145; }
                if (v == "simRefactorFreq") { return 154; }
                if (v == "simSeed") { return 157; }
                // "mioMode" gives 80. The mixed-integer names that follow are spread across codes
                // 56 to 96 and are not listed in code order.
                if (v == "mioMode") { return 80; }
                if (v == "logMio") { return 47; }
                if (v == "logMioFreq") { return 48; }
                if (v == "mioMaxNumRelaxs") { return 74; }
                if (v == "mioMaxNumBranches") { return 73; }
                if (v == "mioMaxNumRestarts") { return 75; }
                if (v == "mioMaxNumRootCutRounds") { return 76; }
                if (v == "mioMaxNumSolutions") { return 77; }
                if (v == "mioNodeSelection") { return 82; }
                if (v == "mioVarSelection") { return 95; }
                if (v == "mioMinRel") { return 79; }
                if (v == "mioHeuristicLevel") { return 71; }
                if (v == "mioProbingLevel") { return 87; }
                if (v == "mioSymmetryLevel") { return 94; }
                if (v == "mioDualRayAnalysisLevel") { return 69; }
                if (v == "mioConflictAnalysisLevel") { return 57; }
                if (v == "mioPresolveAggregatorUse") { return 86; }
                if (v == "mioNumericalEmphasisLevel") { return 83; }
                if (v == "mioMemoryEmphasisLevel") { return 78; }
                if (v == "mioCutSelectionLevel") { return 67; }
                if (v == "mioVbDetectionLevel") { return 96; }
                if (v == "mioBranchDir") { return 56; }
                if (v == "mioRootOptimizer") { return 92; }
                if (v == "mioNodeOptimizer") { return 81; }
                if (v == "mioPerspectiveReformulate") { return 85; }
                if (v == "mioPropagateObjectiveConstraint") { return 88; }
                if (v == "mioSeed") { return 93; }
                if (v == "mioConicOuterApproximation") { return 58; }
                if (v == "mioQcqoReformulationMethod") { return 89; }
                if (v == "mioDataPermutationMethod") { return 68; }
                // "readAsync" gives 125 and "writeAsync" gives 165. Read and write names that look
                // alike get unrelated codes, so one code cannot be worked out from another.
                if (v == "readAsync") { return 125; }
                if (v == "writeAsync") { return 165; }
                if (v == "readKeepFreeCon") { return 127; }
                if (v == "readMpsFormat") { return 128; }
                if (v == "writeMpsFormat") { return 180; }
                if (v == "readMpsWidth") { return 129; }
                if (v == "readDebug") { return 126; }
                if (v == "writeFreeCon") { return 170; }
                if (v == "writeGenericNames") { return 171; }
                if (v == "writeCompression") { return 169; }
                if (v == "writeMpsInt") { return 181; }
                if (v == "writeLpLineWidth") { return 179; }
                if (v == "writeLpFullObj") { return 177; }
                if (v == "writeLpIgnoreFreeConstraints") { return 178; }
                if (v == "writeJsonIndentation") { return 176; }
                if (v == "writeSolIgnoreInvalidNames") { return 185; }
                if (v == "writeSolHead") { return 184; }
                if (v == "writeSolConstraints") { return 183; }
                if (v == "writeSolVariables") { return 186; }
                if (v == "writeSolBarvariables") { return 182; }
                if (v == "writeBasHead") { return 167; }
                if (v == "writeBasConstraints") { return 166; }
                if (v == "writeBasVariables") { return 168; }
                if (v == "writeIntHead") { return 174; }
                if (v == "writeIntConstraints") { return 173; }
                if (v == "writeIntVariables") { return 175; }
                if (v == "solReadNameWidth") { return 161; }
                if (v == "solReadWidth") { return 162; }
                if (v == "infeasReportAuto") { return 16; }
                if (v == "infeasReportLevel") { return 17; }
                if (v == "infeasGenericNames") { return 15; }
                if (v == "logInfeasAna") { return 44; }
                if (v == "licenseWait") { return 33; }
                if (v == "licenseSuppressExpireWrns") { return 31; }
                if (v == "licensePauseTime") { return 30; }
                if (v == "licenseDebug") { return 29; }
                if (v == "solFilterKeepBasic") { return 160; }
                // "log" matches only the exact three-letter string. Longer names that begin with
                // it, such as "logFile" or "logMio", are separate entries with their own codes,
                // because == compares whole strings and not prefixes.
                if (v == "log") { return 34; }
                if (v == "logExpand") { return 40; }
                if (v == "logFile") { return 42; }
                if (v == "logOrder") { return 49; }
                if (v == "logSensitivity") { return 51; }
                if (v == "logSensitivityOpt") { return 52; }
                if (v == "readTaskIgnoreParam") { return 130; }
                if (v == "paramReadCaseName") { return 110; }
                if (v == "paramReadIgnError") { return 111; }
                if (v == "simScaling") { return 155; }
                if (v == "simScalingMethod") { return 156; }
                if (v == "simPrimalPhaseoneMethod") { return 151; }
                if (v == "simDualPhaseoneMethod") { return 141; }
                if (v == "simMaxNumSetbacks") { return 147; }
                if (v == "simHotstart") { return 144; }
                if (v == "simBasisFactorUse") { return 136; }
                if (v == "simPrecisionBoost") { return 149; }
                if (v == "simCache") { return 137; }
                if (v == "simDegen") { return 138; }
                if (v == "simDualCrash") { return 140; }
                // The opf and ptf write names give codes 100 to 108 and 122 to 124. They are
                // grouped by prefix in the checks, but their codes are not in the same order as
                // the lines.
                if (v == "opfWriteLineLength") { return 102; }
                if (v == "opfWriteHints") { return 101; }
                if (v == "opfWriteParameters") { return 103; }
                if (v == "opfWriteProblem") { return 104; }
                if (v == "opfWriteHeader") { return 100; }
                if (v == "opfWriteSolutions") { return 108; }
                if (v == "opfWriteSolBas") { return 105; }
                if (v == "opfWriteSolItg") { return 106; }
                if (v == "opfWriteSolItr") { return 107; }
                if (v == "ptfWriteSolutions") { return 124; }
                if (v == "ptfWriteParameters") { return 122; }
                if (v == "ptfWriteSinglePsdTerms") { return 123; }
                if (v == "primalRepairOptimizer") { return 121; }
                if (v == "mioCutCmir") { return 62; }
                if (v == "mioCutClique") { return 61; }
                if (v == "mioCutImpliedBound") { return 64; }
                if (v == "mioCutKnapsackCover") { return 65; }
                if (v == "mioCutGmi") { return 63; }
                if (v == "mioCutLipro") { return 66; }
                if (v == "sensitivityType") { return 135; }
                if (v == "mioConstructSol") { return 59; }
                if (v == "presolveLindepRelWorkTrh") { return 116; }
                if (v == "presolveLindepAbsWorkTrh") { return 114; }
                if (v == "sensitivityAll") { return 134; }
                if (v == "logFeasRepair") { return 41; }
                if (v == "cacheLicense") { return 8; }
                if (v == "intpntRegularizationUse") { return 26; }
                if (v == "simSwitchOptimizer") { return 159; }
                if (v == "writeIgnoreIncompatibleItems") { return 172; }
                if (v == "autoSortABeforeOpt") { return 2; }
                // "anaSolBasis" gives 0, the lowest code in this table, even though it is checked
                // almost last. A lookup for it runs through most of the earlier comparisons first.
                if (v == "anaSolBasis") { return 0; }
                if (v == "anaSolPrintViolated") { return 1; }
                if (v == "basisSolveUsePlusOne") { return 4; }
                if (v == "compressStatfile") { return 9; }
                if (v == "mioRinsMaxNodes") { return 91; }
                if (v == "mioRensMaxNodes") { return 90; }
                if (v == "mioCrossoverMaxNodes") { return 60; }
                if (v == "mioOptFaceMaxNodes") { return 84; }
                if (v == "mioFeaspumpLevel") { return 70; }
                if (v == "mioIndependentBlockLevel") { return 72; }
                if (v == "ng") { return 98; }
                if (v == "remoteUseCompression") { return 131; }
                if (v == "getdualConvertLmis") { return 14; }
                // Reached by any name not listed above, by text whose capitals differ from an
                // entry, and by null or empty input.
                return -1;
            }

            /// <summary>Convert the name of a IomodeClass value to its\nrepresentation.</summary>
            private static int String_to_iomode_value(String v)
            {
                // Three names with codes 0 to 2. "readwrite" is one whole name and does not match
                // a check for "read" or "write".
                if (v == "read") { return 0; }
                if (v == "write") { return 1; }
                if (v == "readwrite") { return 2; }
                return -1;
            }

            /// <summary>Convert the name of a InternalIinfClass value to its\nrepresentation.</summary>
            private static int String_to_internal_iinf_value(String v)
            {
                // The version names are checked first but get the high codes 166 to 168. As in
                // String_to_iparam_value, the position of a check says nothing about the code it
                // returns.
                if (v == "versionMajor") { return 166; }
                if (v == "versionMinor") { return 167; }
                if (v == "versionRevision") { return 168; }
                if (v == "currentFloatPrecision") { return 4; }
                if (v == "mioNumContSolves") { return 55; }
                if (v == "presolveLindepWork") { return 87; }
                if (v == "presolveLindepPivots") { return 85; }
                if (v == "presolveLindepSkipped") { return 86; }
                if (v == "presolveNumPrimalLinDepAttempts") { return 93; }
                if (v == "presolveNumPrimalLinDepSuccessAttempts") { return 94; }
                if (v == "presolveNumDualLinDepAttempts") { return 89; }
                if (v == "presolveNumDualLinDepSuccessAttempts") { return 90; }
                if (v == "presolveOutofspace") { return 112; }
                if (v == "optObjectiveSense") { return 57; }
                // "optimizer" gives 58 in this table, not the 109 that String_to_iparam_value
                // returns for the same text, so the caller's choice of table decides the result.
                if (v == "optimizer") { return 58; }
                if (v == "intpntMaxNumCorrectors") { return 33; }
                if (v == "intpntNumCorrectorsComputed") { return 37; }
                if (v == "intpntNumCorrectorsEmployed") { return 38; }
                if (v == "intpntFirRefIter") { return 29; }
                if (v == "intpntNumRefSteps") { return 39; }
                if (v == "intpntFactorSchurNumDup") { return 27; }
                if (v == "intpntFactorSchurNumBlk") { return 26; }
                if (v == "intpntFactorSchurMinBlkDim") { return 25; }
                if (v == "intpntFactorSchurMaxBlkDim") { return 24; }
                if (v == "intpntFactorSchurNumSingular") { return 28; }
                if (v == "intpntFactorDim") { return 14; }
                if (v == "intpntFactorLDim") { return 15; }
                if (v == "intpntFactorOrderMlLNumDense") { return 23; }
                if (v == "intpntFactorOrderMlLMaxHeight") { return 22; }
                if (v == "intpntFactorOrderGpLMaxHeight") { return 21; }
                if (v == "intpntFactorNumDenseA") { return 17; }
                if (v == "intpntFactorNumDenseADup") { return 18; }
                if (v == "intpntFactorNumDenseW") { return 19; }
                if (v == "intpntNumcon") { return 46; }
                if (v == "intpntNumvar") { return 53; }
                if (v == "intpntNumbarvar") { return 40; }
                if (v == "intpntNumblo") { return 43; }
                if (v == "intpntNumbup") { return 45; }
                if (v == "intpntNumbfr") { return 41; }
                if (v == "intpntNumbfx") { return 42; }
                if (v == "intpntNumcone") { return 47; }
                if (v == "intpntNumconevar") { return 48; }
                if (v == "intpntNumbndcone") { return 44; }
                if (v == "intpntNumrqcones") { return 52; }
                if (v == "intpntNumqcones") { return 51; }
                if (v == "intpntNumpexpcones") { return 49; }
                if (v == "intpntNumppowcones") { return 50; }
                if (v == "intpntMinconedim") { return 36; }
                if (v == "intpntMaxconedim") { return 35; }
                if (v == "intpntMaxbarvardim") { return 34; }
                if (v == "presolveNumcon") { return 101; }
                if (v == "presolveNumcfr") { return 97; }
                if (v == "presolveNumcfx") { return 98; }
                if (v == "presolveNumclo") { return 99; }
                if (v == "presolveNumcup") { return 103; }
                if (v == "presolveNumcra") { return 102; }
                if (v == "presolveNumcnl") { return 100; }
                if (v == "presolveNumvar") { return 105; }
                if (v == "presolveNumvfr") { return 106; }
                if (v == "presolveNumvfx") { return 107; }
                if (v == "presolveNumvlo") { return 108; }
                if (v == "presolveNumvup") { return 111; }
                if (v == "presolveNumvra") { return 110; }
                if (v == "presolveNumvnl") { return 109; }
                if (v == "presolveNumnza") { return 104; }
                // The "presolveFnum" names mirror the "presolveNum" names above, but their codes
                // (64 to 78) are a separate range from the plain ones (97 to 111). Each code has
                // to be looked up by its exact name.
                if (v == "presolveFnumcon") { return 68; }
                if (v == "presolveFnumcfr") { return 64; }
                if (v == "presolveFnumcfx") { return 65; }
                if (v == "presolveFnumclo") { return 66; }
                if (v == "presolveFnumcup") { return 70; }
                if (v == "presolveFnumcra") { return 69; }
                if (v == "presolveFnumcnl") { return 67; }
                if (v == "presolveFnumvar") { return 72; }
                if (v == "presolveFnumvfr") { return 73; }
                if (v == "presolveFnumvfx") { return 74; }
                if (v == "presolveFnumvlo") { return 75; }
                if (v == "presolveFnumvup") { return 78; }
                if (v == "presolveFnumvra") { return 77; }
                if (v == "presolveFnumvnl") { return 76; }
                if (v == "presolveFnumnza") { return 71; }
                if (v == "presolveNumElimns") { return 92; }
                if (v == "presolveEliNumTries") { return 63; }
                if (v == "presolveEliNumFreedCon") { return 61; }
                if (v == "presolveEliNumFreedConTotal") { return 62; }
                if (v == "presolveLindepNumTries") { return 83; }
                if (v == "presolveNumPrimalLinDeps") { return 95; }
                if (v == "presolveNumDualLinDeps") { return 91; }
                if (v == "presolveForceConNum") { return 79; }
                if (v == "presolveForceConNumVar") { return 80; }
                if (v == "presolveForceVarNum") { return 81; }
                if (v == "presolveForceVarNumCon") { return 82; }
                if (v == "presolvePivOnConNum") { return 113; }
                if (v == "presolveNumDouBlocks") { return 88; }
                if (v == "presolveNumSimplifiedDouBlocks") { return 96; }
                if (v == "presolveSizeSimplifiedDouBlocks") { return 117; }
                if (v == "presolveAccNumDupVarInNrmtwo") { return 60; }
                if (v == "presolveAccNumDoubletonChainInNrmtwo") { return 59; }
                if (v == "intpntFactorNum") { return 16; }
                if (v == "intpntFactorNumSolve") { return 20; }
                if (v == "intpntIpfacNum") { return 31; }
                if (v == "intpntIpfacNumSolve") { return 32; }
                if (v == "simplexPrimalHotstartNumBasics") { return 155; }
                if (v == "simplexPrimalHotstartBasisRank") { return 154; }
                if (v == "simplexDualHotstartNumBasics") { return 140; }
                if (v == "simplexDualHotstartBasisRank") { return 139; }
                if (v == "intpntGpOrderEmployed") { return 30; }
                if (v == "numLuFactorizations") { return 56; }
                if (v == "presolvePwlNumVariables") { return 116; }
                if (v == "presolvePwlMinNumBreakpoints") { return 115; }
                if (v == "presolvePwlMaxNumBreakpoints") { return 114; }
                if (v == "intpntSolutionStatus") { return 54; }
                if (v == "simplexSolutionStatus") { return 165; }
                if (v == "primalDualSimplexSolutionStatus") { return 118; }
                if (v == "simplexPwlNumPotential") { return 161; }
                if (v == "simplexPwlNumUsed") { return 162; }
                if (v == "simplexPwlNumVariables") { return 163; }
                if (v == "simplexPwlMinNumBreakpoints") { return 160; }
                if (v == "simplexPwlMaxNumBreakpoints") { return 158; }
                if (v == "simplexPwlMaxNz") { return 159; }
                if (v == "simplexPwlNzReduction") { return 164; }
                // The simplexHotstart names give codes 143 to 151. "simplexHotstart" is checked
                // before the longer "simplexHotstartTasksource" names, but whole-string matching
                // keeps them from colliding.
                if (v == "simplexHotstart") { return 143; }
                if (v == "simplexHotstartTasksource") { return 144; }
                if (v == "simplexHotstartTasksourceBasis") { return 145; }
                if (v == "simplexHotstartTasksourceBasisDistance") { return 146; }
                if (v == "simplexHotstartTasksourceFactor") { return 148; }
                if (v == "simplexHotstartTasksourceDualSteepestEdgeWeights") { return 147; }
                if (v == "simplexHotstartTasksourceTranspose") { return 151; }
                if (v == "simplexHotstartTasksourceMatrixDistanceAdd") { return 149; }
                if (v == "simplexHotstartTasksourceMatrixDistanceDel") { return 150; }
                if (v == "simplexNumSetbacks") { return 152; }
                if (v == "simplexPrimalNumSetbacks") { return 156; }
                if (v == "simplexDualNumSetbacks") { return 141; }
                if (v == "simplexPrimalFeasNa") { return 153; }
                if (v == "simplexDualFeasNa") { return 138; }
                if (v == "simplexPrimalObjNa") { return 157; }
                if (v == "simplexDualObjNa") { return 142; }
                if (v == "simNumPrimalBoundswaps") { return 137; }
                if (v == "simNumDualBoundswaps") { return 135; }
                if (v == "simNumDualIntegerPivots") { return 136; }
                if (v == "purifyNumRow") { return 129; }
                if (v == "purifyNumVar") { return 130; }
                if (v == "purifyPNumNullRow") { return 131; }
                if (v == "purifyPNumSingletonCol") { return 132; }
                if (v == "purifyCrashL11NumRow") { return 119; }
                if (v == "purifyCrashL22NumRow") { return 120; }
                if (v == "purifyCrashL33NumRow") { return 122; }
                if (v == "purifyCrashL33NumCol") { return 121; }
                if (v == "purifyCrashSingularity") { return 123; }
                if (v == "purifyPrimalNumBypass") { return 134; }
                if (v == "purifyPrimalInitNumSuperBasics") { return 133; }
                if (v == "purifyDualNumBypass") { return 128; }
                if (v == "purifyDualInitNumSuperBasics") { return 127; }
                if (v == "purifyDualInitNumBasisRowSingletons") { return 125; }
                if (v == "purifyDualInitNumBasisColSingletons") { return 124; }
                if (v == "purifyDualInitNumSuperBasicRowSingletons") { return 126; }
                if (v == "biPrimalInfo") { return 3; }
                if (v == "biDualInfo") { return 1; }
                if (v == "biPrimalFeasInfo") { return 2; }
                // "biDualFeasInfo" gives 0 and "biPrimalInfo" gives 3. These four bi names are
                // checked in an order unrelated to their codes.
                if (v == "biDualFeasInfo") { return 0; }
                if (v == "presolveLindepNumTruncTries") { return 84; }
                if (v == "foldingNumvarBefore") { return 12; }
                if (v == "foldingNumvarAfter") { return 11; }
                if (v == "foldingNumconBefore") { return 10; }
                if (v == "foldingNumconAfter") { return 9; }
                if (v == "foldingStatus") { return 13; }
                if (v == "foldingBiPrimalFeasInfoIsValid") { return 7; }
                if (v == "foldingBiPrimalObjInfoIsValid") { return 8; }
                if (v == "foldingBiDualFeasInfoIsValid") { return 5; }
                if (v == "foldingBiDualObjInfoIsValid") { return 6; }
                // Unknown, null or differently capitalised names end here with -1, after being
                // compared with every entry of this table.
                return -1;
            }

            /// <summary>Convert the name of a StartpointtypeClass value to its\nrepresentation.</summary>
            private static int String_to_startpointtype_value(String v)
            {
                // Codes 0 to 2 follow the check order. Most families here accept "free", and in
                // this one it gives 0.
                if (v == "free") { return 0; }
                if (v == "guess") { return 1; }
                if (v == "constant") { return 2; }
                return -1;
            }

            /// <summary>Convert the name of a ScalingtypeClass value to its\nrepresentation.</summary>
            private static int String_to_scalingtype_value(String v)
            {
                // "free" gives 0 and "none" gives 1 here, while String_to_scalingmethod_value
                // swaps the position of "free". The scaling lookups are not interchangeable.
                if (v == "free") { return 0; }
                if (v == "none") { return 1; }
                return -1;
            }

            /// <summary>Convert the name of a ScalingmethodClass value to its\nrepresentation.</summary>
            private static int String_to_scalingmethod_value(String v)
            {
                // "pow2" gives 0 and "free" gives 1. Tracing "free": the "pow2" comparison fails,
                // then the next matches and returns 1, where String_to_scalingtype_value would
                // have returned 0.
                if (v == "pow2") { return 0; }
                if (v == "free") { return 1; }
                return -1;
            }

            /// <summary>Convert the name of a SolveformClass value to its\nrepresentation.</summary>
            private static int String_to_solveform_value(String v)
            {
                // Three names with codes 0 to 2. "primal" and "dual" must match exactly, so
                // "Primal" returns -1.
                if (v == "free") { return 0; }
                if (v == "primal") { return 1; }
                if (v == "dual") { return 2; }
                return -1;
            }

            /// <summary>Convert the name of a SimseltypeClass value to its\nrepresentation.</summary>
            private static int String_to_simseltype_value(String v)
            {
                // Six names map to 0 through 5 in check order. The short names "ase" and "se" are
                // distinct entries, and neither matches the other because == compares whole
                // strings.
                if (v == "free") { return 0; }
                if (v == "full") { return 1; }
                if (v == "ase") { return 2; }
                if (v == "devex") { return 3; }
                if (v == "se") { return 4; }
                if (v == "partial") { return 5; }
                // As in each lookup here, -1 signals that the name is not in this family. A caller
                // has to check for it before treating the result as a code.
                return -1;
            }
        }
    }
}
