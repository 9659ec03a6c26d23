/*
 * Translates textual names into integer codes, with one private static lookup per category of
 * named value, each a case-sensitive switch over exact string literals. Each method returns the
 * code for an exact match and -1 for anything else, including null, because a C# switch on a null
 * string falls through to default. No case in any method returns a negative number, so -1 always
 * marks an unrecognized name. The methods share no state and can be called in any order. The same
 * string can yield different codes in different methods, so a caller must use the lookup that
 * matches the category of the value it converts.
 */
using System;


namespace evnerel.fusion
{
  public partial class Parameters
  {
      /// <summary>
      /// Maps a status name to a code from 0 to 8, and the codes here follow the order of the
      /// cases. Matching is exact, so "primFeas" gives 2 while "PrimFeas" or "primFeas " gives -1.
      /// </summary>
      private static int String_to_prosta_value (String v) 
      {
      switch (v)
      {
      // "unknown" is a recognized name that returns 0. It is distinct from an unrecognized string,
      // which returns -1, so a failure test must check for -1 and not for 0.
      case "unknown" : return 0;
      case "primAndDualFeas" : return 1;
      case "primFeas" : return 2;
      case "dualFeas" : return 3;
      case "primInfeas" : return 4;
      case "dualInfeas" : return 5;
      case "primAndDualInfeas" : return 6;
      case "illPosed" : return 7;
      case "primInfeasOrUnbounded" : return 8;
      // -1 lies outside the 0 to 8 range the cases produce, so a negative result alone identifies
      // a name that matched no case.
      default: return -1;
      }
      }

      /// <summary>
      /// Five problem-type names map to 0 through 4 in the order listed, and any other string, null
      /// included, yields -1.
      /// </summary>
      private static int String_to_problemtype_value (String v) 
      {
      switch (v)
      {
      case "lo" : return 0;
      case "qo" : return 1;
      case "qcqo" : return 2;
      case "conic" : return 3;
      case "mixed" : return 4;
      default: return -1;
      }
      }

      /// <summary>
      /// Three item names map to 0 through 2 in the order listed.
      /// </summary>
      private static int String_to_problemitem_value (String v) 
      {
      switch (v)
      {
      case "var" : return 0;
      case "con" : return 1;
      case "cone" : return 2;
      default: return -1;
      }
      }

      /// <summary>
      /// "invalidType" is itself a recognized name that returns 0, while an unrecognized string
      /// returns -1, so callers must not treat 0 as the failure value.
      /// </summary>
      private static int String_to_parametertype_value (String v) 
      {
      switch (v)
      {
      case "invalidType" : return 0;
      case "douType" : return 1;
      case "intType" : return 2;
      case "strType" : return 3;
      default: return -1;
      }
      }

      /// <summary>
      /// Four fixing-method names map to 0 through 3 in the order listed.
      /// </summary>
      private static int String_to_fixingmethod_value (String v) 
      {
      switch (v)
      {
      case "perturb" : return 0;
      case "round" : return 1;
      case "roundAndPerturb" : return 2;
      case "direct" : return 3;
      default: return -1;
      }
      }

      /// <summary>
      /// "free" gives 1 here, 2 in the presolve-mode lookup and 0 in the ordering lookup, so the
      /// method chosen, not the string alone, fixes the code.
      /// </summary>
      private static int String_to_foldingmode_value (String v) 
      {
      switch (v)
      {
      case "off" : return 0;
      case "free" : return 1;
      case "force" : return 2;
      default: return -1;
      }
      }

      /// <summary>
      /// "off" and "on" give 0 and 1, the same codes the on/off lookup returns, and this lookup
      /// adds "free" as 2.
      /// </summary>
      private static int String_to_presolvemode_value (String v) 
      {
      switch (v)
      {
      case "off" : return 0;
      case "on" : return 1;
      case "free" : return 2;
      default: return -1;
      }
      }

      /// <summary>
      /// Six ordering names map to 0 through 5 in listed order. "none" is a recognized name that
      /// returns 5, not a failure.
      /// </summary>
      private static int String_to_orderingtype_value (String v) 
      {
      switch (v)
      {
      case "free" : return 0;
      case "appminloc" : return 1;
      case "experimental" : return 2;
      case "tryGraphpar" : return 3;
      case "forceGraphpar" : return 4;
      case "none" : return 5;
      default: return -1;
      }
      }

      /// <summary>
      /// These codes do not follow the order of the cases. For example, "free" gives 4,
      /// "concurrent" gives 0 and "primalSimplex" gives 9, and the ten names cover 0 through 9
      /// exactly once only when taken as a set. Reordering the cases changes no result, and each
      /// added name needs its own explicit code.
      /// </summary>
      private static int String_to_optimizertype_value (String v) 
      {
      switch (v)
      {
      case "free" : return 4;
      case "intpnt" : return 6;
      case "deprecatedIntpnt" : return 2;
      case "conic" : return 1;
      case "primalSimplex" : return 9;
      case "dualSimplex" : return 3;
      case "primalDualSimplex" : return 8;
      case "freeSimplex" : return 5;
      case "concurrent" : return 0;
      case "mixedInt" : return 7;
      default: return -1;
      }
      }

      /// <summary>
      /// "on" is listed first but returns 1 and "off" returns 0, because each code is tied to its
      /// name and not to its position in the switch.
      /// </summary>
      private static int String_to_onoffkey_value (String v) 
      {
      switch (v)
      {
      case "on" : return 1;
      case "off" : return 0;
      default: return -1;
      }
      }

      /// <summary>
      /// Two sense names map to 0 and 1, and any other spelling, including a different letter case,
      /// gives -1.
      /// </summary>
      private static int String_to_objsense_value (String v) 
      {
      switch (v)
      {
      case "minimize" : return 0;
      case "maximize" : return 1;
      default: return -1;
      }
      }

      /// <summary>
      /// Four format names map to 0 through 3. "free" gives 2 here, which differs from its code in
      /// several other lookups.
      /// </summary>
      private static int String_to_mpsformat_value (String v) 
      {
      switch (v)
      {
      case "strict" : return 0;
      case "relaxed" : return 1;
      case "free" : return 2;
      case "cplex" : return 3;
      default: return -1;
      }
      }

      /// <summary>
      /// Three selection names map to 0 through 2. "pseudocost" gives 1 here but 7 in the
      /// branch-direction lookup.
      /// </summary>
      private static int String_to_miovarseltype_value (String v) 
      {
      switch (v)
      {
      case "free" : return 0;
      case "pseudocost" : return 1;
      case "strong" : return 2;
      default: return -1;
      }
      }

      /// <summary>
      /// Four node-selection names map to 0 through 3 in listed order, with "free" as 0.
      /// </summary>
      private static int String_to_mionodeseltype_value (String v) 
      {
      switch (v)
      {
      case "free" : return 0;
      case "first" : return 1;
      case "best" : return 2;
      case "pseudo" : return 3;
      default: return -1;
      }
      }

      /// <summary>
      /// Only "ignored" (0) and "satisfied" (1) are recognized, and any other string returns -1.
      /// </summary>
      private static int String_to_miomode_value (String v) 
      {
      switch (v)
      {
      case "ignored" : return 0;
      case "satisfied" : return 1;
      default: return -1;
      }
      }

      /// <summary>
      /// "none" is a valid name that returns 0. The other three names follow as 1 through 3.
      /// </summary>
      private static int String_to_miocontsoltype_value (String v) 
      {
      switch (v)
      {
      case "none" : return 0;
      case "root" : return 1;
      case "itg" : return 2;
      case "itgRel" : return 3;
      default: return -1;
      }
      }

      /// <summary>
      /// Three permutation names map to 0 through 2, with "none" as the valid 0 code.
      /// </summary>
      private static int String_to_miodatapermmethod_value (String v) 
      {
      switch (v)
      {
      case "none" : return 0;
      case "cyclicShift" : return 1;
      case "random" : return 2;
      default: return -1;
      }
      }

      /// <summary>
      /// Six reformulation names map to 0 through 5 in listed order. "free" is 0 and "none" is 1,
      /// which is the reverse of how the ordering lookup places them.
      /// </summary>
      private static int String_to_miqcqoreformmethod_value (String v) 
      {
      switch (v)
      {
      case "free" : return 0;
      case "none" : return 1;
      case "linearization" : return 2;
      case "eigenValMethod" : return 3;
      case "diagSdp" : return 4;
      case "relaxSdp" : return 5;
      default: return -1;
      }
      }

      /// <summary>
      /// Eight branch-direction names map to 0 through 7 in listed order, with "free" as 0.
      /// </summary>
      private static int String_to_branchdir_value (String v) 
      {
      switch (v)
      {
      case "free" : return 0;
      case "up" : return 1;
      case "down" : return 2;
      case "near" : return 3;
      case "far" : return 4;
      case "rootLp" : return 5;
      case "guided" : return 6;
      case "pseudocost" : return 7;
      default: return -1;
      }
      }

      /// <summary>
      /// Integer-parameter lookup. The cases are not ordered by code: "autoUpdateSolInfo" returns 3
      /// while the next case returns 132, so each code must be read from its own case. C# rejects
      /// only duplicate case labels, so nothing in the switch itself stops two names from returning
      /// the same code.
      /// </summary>
      private static int String_to_iparam_value (String v) 
      {
      switch (v)
      {
      case "autoUpdateSolInfo" : return 3;
      case "removeUnusedSolutions" : return 132;
      case "intpntHotstart" : return 19;
      case "numThreads" : return 99;
      case "timingLevel" : return 164;
      case "mtSpincount" : return 97;
      case "maxNumWarnings" : return 55;
      // "optimizer" also appears in the internal-info lookup below. It returns 109 here and 56
      // there, so the two tables must not be mixed.
      case "optimizer" : return 109;
      case "simPrecision" : return 148;
      case "simSolutionRefinement" : return 158;
      case "biMaxIterations" : return 7;
      case "licenseTrhExpiryWrn" : return 32;
      case "logIncludeSummary" : return 43;
      case "logCutSecondOpt" : return 39;
      case "logAnaPro" : return 35;
      case "logLocalInfo" : return 46;
      case "logBi" : return 36;
      case "logBiFreq" : return 37;
      case "intpntStartingPoint" : return 28;
      case "intpntNotInUse" : return 22;
      case "intpntScaling" : return 27;
      case "solveForm" : return 163;
      case "logIntpnt" : return 45;
      case "intpntMaxIterations" : return 20;
      case "intpntOffColTrh" : return 23;
      case "intpntOrderMethod" : return 25;
      case "intpntOrderGpNumSeeds" : return 24;
      case "requestIntpnt" : return 133;
      case "intpntBasis" : return 18;
      case "biIgnoreMaxIter" : return 5;
      case "biIgnoreNumError" : return 6;
      case "concurrentDeterministic" : return 10;
      case "intpntMaxNumCor" : return 21;
      case "presolveUse" : return 120;
      case "logPresolve" : return 50;
      case "presolveLindepUse" : return 117;
      case "presolveLindepNew" : return 115;
      case "presolveMaxNumPass" : return 118;
      case "presolveEliminatorMaxNumTries" : return 113;
      case "presolveEliminatorMaxFill" : return 112;
      case "presolveMaxNumReductions" : return 119;
      case "foldingUse" : return 13;
      case "fixingRequireFeas" : return 12;
      case "fixingMethod" : return 11;
      case "simDetectPwl" : return 139;
      case "simPrimalCrash" : return 150;
      case "logConcurrent" : return 38;
      case "logSim" : return 53;
      case "logSimFreq" : return 54;
      case "simPrimalRestrictSelection" : return 152;
      case "simPrimalSelection" : return 153;
      case "simDualRestrictSelection" : return 142;
      case "simDualSelection" : return 143;
      case "simMaxIterations" : return 146;
      case "simHotstartLu" : return 145;
      case "simRefactorFreq" : return 154;
      case "simSeed" : return 157;
      case "mioMode" : return 80;
      case "logMio" : return 47;
      case "logMioFreq" : return 48;
      case "mioMaxNumRelaxs" : return 74;
      case "mioMaxNumBranches" : return 73;
      case "mioMaxNumRestarts" : return 75;
      case "mioMaxNumRootCutRounds" : return 76;
      case "mioMaxNumSolutions" : return 77;
      case "mioNodeSelection" : return 82;
      case "mioVarSelection" : return 95;
      case "mioMinRel" : return 79;
      case "mioHeuristicLevel" : return 71;
      case "mioProbingLevel" : return 87;
      case "mioSymmetryLevel" : return 94;
      case "mioDualRayAnalysisLevel" : return 69;
      case "mioConflictAnalysisLevel" : return 57;
      case "mioPresolveAggregatorUse" : return 86;
      case "mioNumericalEmphasisLevel" : return 83;
      case "mioMemoryEmphasisLevel" : return 78;
      case "mioCutSelectionLevel" : return 67;
      case "mioVbDetectionLevel" : return 96;
      case "mioBranchDir" : return 56;
      case "mioRootOptimizer" : return 92;
      case "mioNodeOptimizer" : return 81;
      case "mioPerspectiveReformulate" : return 85;
      case "mioPropagateObjectiveConstraint" : return 88;
      case "mioSeed" : return 93;
      case "mioConicOuterApproximation" : return 58;
      case "mioQcqoReformulationMethod" : return 89;
      case "mioDataPermutationMethod" : return 68;
      case "readAsync" : return 125;
      case "writeAsync" : return 165;
      case "readKeepFreeCon" : return 127;
      case "readMpsFormat" : return 128;
      case "writeMpsFormat" : return 180;
      case "readMpsWidth" : return 129;
      case "readDebug" : return 126;
      case "writeFreeCon" : return 170;
      case "writeGenericNames" : return 171;
      case "writeCompression" : return 169;
      case "writeMpsInt" : return 181;
      case "writeLpLineWidth" : return 179;
      case "writeLpFullObj" : return 177;
      case "writeLpIgnoreFreeConstraints" : return 178;
      case "writeJsonIndentation" : return 176;
      case "writeSolIgnoreInvalidNames" : return 185;
      case "writeSolHead" : return 184;
      case "writeSolConstraints" : return 183;
      case "writeSolVariables" : return 186;
      case "writeSolBarvariables" : return 182;
      case "writeBasHead" : return 167;
      case "writeBasConstraints" : return 166;
      case "writeBasVariables" : return 168;
      case "writeIntHead" : return 174;
      case "writeIntConstraints" : return 173;
      case "writeIntVariables" : return 175;
      case "solReadNameWidth" : return 161;
      case "solReadWidth" : return 162;
      case "infeasReportAuto" : return 16;
      case "infeasReportLevel" : return 17;
      case "infeasGenericNames" : return 15;
      case "logInfeasAna" : return 44;
      case "licenseWait" : return 33;
      case "licenseSuppressExpireWrns" : return 31;
      case "licensePauseTime" : return 30;
      case "licenseDebug" : return 29;
      case "solFilterKeepBasic" : return 160;
      case "log" : return 34;
      case "logExpand" : return 40;
      case "logFile" : return 42;
      case "logOrder" : return 49;
      case "logSensitivity" : return 51;
      case "logSensitivityOpt" : return 52;
      case "readTaskIgnoreParam" : return 130;
      case "paramReadCaseName" : return 110;
      case "paramReadIgnError" : return 111;
      case "simScaling" : return 155;
      case "simScalingMethod" : return 156;
      case "simPrimalPhaseoneMethod" : return 151;
      case "simDualPhaseoneMethod" : return 141;
      case "simMaxNumSetbacks" : return 147;
      case "simHotstart" : return 144;
      case "simBasisFactorUse" : return 136;
      case "simPrecisionBoost" : return 149;
      case "simCache" : return 137;
      case "simDegen" : return 138;
      case "simDualCrash" : return 140;
      case "opfWriteLineLength" : return 102;
      case "opfWriteHints" : return 101;
      case "opfWriteParameters" : return 103;
      case "opfWriteProblem" : return 104;
      case "opfWriteHeader" : return 100;
      case "opfWriteSolutions" : return 108;
      case "opfWriteSolBas" : return 105;
      case "opfWriteSolItg" : return 106;
      case "opfWriteSolItr" : return 107;
      case "ptfWriteSolutions" : return 124;
      case "ptfWriteParameters" : return 122;
      case "ptfWriteSinglePsdTerms" : return 123;
      case "primalRepairOptimizer" : return 121;
      case "mioCutCmir" : return 62;
      case "mioCutClique" : return 61;
      case "mioCutImpliedBound" : return 64;
      case "mioCutKnapsackCover" : return 65;
      case "mioCutGmi" : return 63;
      case "mioCutLipro" : return 66;
      case "sensitivityType" : return 135;
      case "mioConstructSol" : return 59;
      case "presolveLindepRelWorkTrh" : return 116;
      case "presolveLindepAbsWorkTrh" : return 114;
      case "sensitivityAll" : return 134;
      case "logFeasRepair" : return 41;
      case "cacheLicense" : return 8;
      case "intpntRegularizationUse" : return 26;
      case "simSwitchOptimizer" : return 159;
      case "writeIgnoreIncompatibleItems" : return 172;
      // The names are grouped by topic rather than by code. Here "autoSortABeforeOpt" gives 2 and
      // "anaSolBasis" gives 0, which is the lowest code this method returns.
      case "autoSortABeforeOpt" : return 2;
      case "anaSolBasis" : return 0;
      case "anaSolPrintViolated" : return 1;
      case "basisSolveUsePlusOne" : return 4;
      case "compressStatfile" : return 9;
      case "mioRinsMaxNodes" : return 91;
      case "mioRensMaxNodes" : return 90;
      case "mioCrossoverMaxNodes" : return 60;
      case "mioOptFaceMaxNodes" : return 84;
      case "mioFeaspumpLevel" : return 70;
      case "mioIndependentBlockLevel" : return 72;
      case "ng" : return 98;
      case "remoteUseCompression" : return 131;
      case "getdualConvertLmis" : return 14;
      // -1 lies below 0, the lowest code returned by any case here, so a negative result
      // unambiguously means no name matched.
      default: return -1;
      }
      }

      /// <summary>
      /// Three I/O mode names map to 0 through 2, and "readwrite" is one name of its own, not a
      /// combination of the other two.
      /// </summary>
      private static int String_to_iomode_value (String v) 
      {
      switch (v)
      {
      case "read" : return 0;
      case "write" : return 1;
      case "readwrite" : return 2;
      default: return -1;
      }
      }

      /// <summary>
      /// Internal-info lookup using the same scheme: case-sensitive exact matching, codes not in
      /// case order, and -1 for a miss. A name that also exists in the parameter lookup can return
      /// a different code here.
      /// </summary>
      private static int String_to_internal_iinf_value (String v) 
      {
      switch (v)
      {
      // These three return 164, 165 and 166. These are item codes like every other case, not the
      // version numbers themselves.
      case "versionMajor" : return 164;
      case "versionMinor" : return 165;
      case "versionRevision" : return 166;
      // "currentFloatPrecision" returns 4 even though it sits between cases returning 166 and 53,
      // which shows that position in the switch carries no meaning.
      case "currentFloatPrecision" : return 4;
      case "mioNumContSolves" : return 53;
      case "presolveLindepWork" : return 85;
      case "presolveLindepPivots" : return 83;
      case "presolveLindepSkipped" : return 84;
      case "presolveNumPrimalLinDepAttempts" : return 91;
      case "presolveNumPrimalLinDepSuccessAttempts" : return 92;
      case "presolveNumDualLinDepAttempts" : return 87;
      case "presolveNumDualLinDepSuccessAttempts" : return 88;
      case "presolveOutofspace" : return 110;
      case "optObjectiveSense" : return 55;
      case "optimizer" : return 56;
      case "intpntMaxNumCorrectors" : return 31;
      case "intpntNumCorrectorsComputed" : return 35;
      case "intpntNumCorrectorsEmployed" : return 36;
      case "intpntFirRefIter" : return 29;
      case "intpntNumRefSteps" : return 37;
      case "intpntFactorSchurNumDup" : return 27;
      case "intpntFactorSchurNumBlk" : return 26;
      case "intpntFactorSchurMinBlkDim" : return 25;
      case "intpntFactorSchurMaxBlkDim" : return 24;
      case "intpntFactorSchurNumSingular" : return 28;
      case "intpntFactorDim" : return 14;
      case "intpntFactorLDim" : return 15;
      case "intpntFactorOrderMlLNumDense" : return 23;
      case "intpntFactorOrderMlLMaxHeight" : return 22;
      case "intpntFactorOrderGpLMaxHeight" : return 21;
      case "intpntFactorNumDenseA" : return 17;
      case "intpntFactorNumDenseADup" : return 18;
      case "intpntFactorNumDenseW" : return 19;
      case "intpntNumcon" : return 44;
      case "intpntNumvar" : return 51;
      case "intpntNumbarvar" : return 38;
      case "intpntNumblo" : return 41;
      case "intpntNumbup" : return 43;
      case "intpntNumbfr" : return 39;
      case "intpntNumbfx" : return 40;
      case "intpntNumcone" : return 45;
      case "intpntNumconevar" : return 46;
      case "intpntNumbndcone" : return 42;
      case "intpntNumrqcones" : return 50;
      case "intpntNumqcones" : return 49;
      case "intpntNumpexpcones" : return 47;
      case "intpntNumppowcones" : return 48;
      case "intpntMinconedim" : return 34;
      case "intpntMaxconedim" : return 33;
      case "intpntMaxbarvardim" : return 32;
      case "presolveNumcon" : return 99;
      case "presolveNumcfr" : return 95;
      case "presolveNumcfx" : return 96;
      case "presolveNumclo" : return 97;
      case "presolveNumcup" : return 101;
      case "presolveNumcra" : return 100;
      case "presolveNumcnl" : return 98;
      case "presolveNumvar" : return 103;
      case "presolveNumvfr" : return 104;
      case "presolveNumvfx" : return 105;
      case "presolveNumvlo" : return 106;
      case "presolveNumvup" : return 109;
      case "presolveNumvra" : return 108;
      case "presolveNumvnl" : return 107;
      case "presolveNumnza" : return 102;
      case "presolveFnumcon" : return 66;
      case "presolveFnumcfr" : return 62;
      case "presolveFnumcfx" : return 63;
      case "presolveFnumclo" : return 64;
      case "presolveFnumcup" : return 68;
      case "presolveFnumcra" : return 67;
      case "presolveFnumcnl" : return 65;
      case "presolveFnumvar" : return 70;
      case "presolveFnumvfr" : return 71;
      case "presolveFnumvfx" : return 72;
      case "presolveFnumvlo" : return 73;
      case "presolveFnumvup" : return 76;
      case "presolveFnumvra" : return 75;
      case "presolveFnumvnl" : return 74;
      case "presolveFnumnza" : return 69;
      case "presolveNumElimns" : return 90;
      case "presolveEliNumTries" : return 61;
      case "presolveEliNumFreedCon" : return 59;
      case "presolveEliNumFreedConTotal" : return 60;
      case "presolveLindepNumTries" : return 81;
      case "presolveNumPrimalLinDeps" : return 93;
      case "presolveNumDualLinDeps" : return 89;
      case "presolveForceConNum" : return 77;
      case "presolveForceConNumVar" : return 78;
      case "presolveForceVarNum" : return 79;
      case "presolveForceVarNumCon" : return 80;
      case "presolvePivOnConNum" : return 111;
      case "presolveNumDouBlocks" : return 86;
      case "presolveNumSimplifiedDouBlocks" : return 94;
      case "presolveSizeSimplifiedDouBlocks" : return 115;
      case "presolveAccNumDupVarInNrmtwo" : return 58;
      case "presolveAccNumDoubletonChainInNrmtwo" : return 57;
      // These two names sit among the presolve entries, yet they return 16 and 20 near the other
      // interior-point factor codes.
      case "intpntFactorNum" : return 16;
      case "intpntFactorNumSolve" : return 20;
      case "simplexPrimalHotstartNumBasics" : return 153;
      case "simplexPrimalHotstartBasisRank" : return 152;
      case "simplexDualHotstartNumBasics" : return 138;
      case "simplexDualHotstartBasisRank" : return 137;
      case "intpntGpOrderEmployed" : return 30;
      case "numLuFactorizations" : return 54;
      case "presolvePwlNumVariables" : return 114;
      case "presolvePwlMinNumBreakpoints" : return 113;
      case "presolvePwlMaxNumBreakpoints" : return 112;
      case "intpntSolutionStatus" : return 52;
      case "simplexSolutionStatus" : return 163;
      case "primalDualSimplexSolutionStatus" : return 116;
      case "simplexPwlNumPotential" : return 159;
      case "simplexPwlNumUsed" : return 160;
      case "simplexPwlNumVariables" : return 161;
      case "simplexPwlMinNumBreakpoints" : return 158;
      case "simplexPwlMaxNumBreakpoints" : return 156;
      case "simplexPwlMaxNz" : return 157;
      case "simplexPwlNzReduction" : return 162;
      case "simplexHotstart" : return 141;
      case "simplexHotstartTasksource" : return 142;
      case "simplexHotstartTasksourceBasis" : return 143;
      case "simplexHotstartTasksourceBasisDistance" : return 144;
      case "simplexHotstartTasksourceFactor" : return 146;
      case "simplexHotstartTasksourceDualSteepestEdgeWeights" : return 145;
      case "simplexHotstartTasksourceTranspose" : return 149;
      case "simplexHotstartTasksourceMatrixDistanceAdd" : return 147;
      case "simplexHotstartTasksourceMatrixDistanceDel" : return 148;
      case "simplexNumSetbacks" : return 150;
      case "simplexPrimalNumSetbacks" : return 154;
      case "simplexDualNumSetbacks" : return 139;
      case "simplexPrimalFeasNa" : return 151;
      case "simplexDualFeasNa" : return 136;
      case "simplexPrimalObjNa" : return 155;
      case "simplexDualObjNa" : return 140;
      case "simNumPrimalBoundswaps" : return 135;
      case "simNumDualBoundswaps" : return 133;
      case "simNumDualIntegerPivots" : return 134;
      case "purifyNumRow" : return 127;
      case "purifyNumVar" : return 128;
      case "purifyPNumNullRow" : return 129;
      case "purifyPNumSingletonCol" : return 130;
      case "purifyCrashL11NumRow" : return 117;
      case "purifyCrashL22NumRow" : return 118;
      case "purifyCrashL33NumRow" : return 120;
      case "purifyCrashL33NumCol" : return 119;
      case "purifyCrashSingularity" : return 121;
      case "purifyPrimalNumBypass" : return 132;
      case "purifyPrimalInitNumSuperBasics" : return 131;
      case "purifyDualNumBypass" : return 126;
      case "purifyDualInitNumSuperBasics" : return 125;
      case "purifyDualInitNumBasisRowSingletons" : return 123;
      case "purifyDualInitNumBasisColSingletons" : return 122;
      case "purifyDualInitNumSuperBasicRowSingletons" : return 124;
      // The four names listed here return 3, 1, 2 and 0, the reverse of any listed order, so the
      // smallest codes in this table come from this group.
      case "biPrimalInfo" : return 3;
      case "biDualInfo" : return 1;
      case "biPrimalFeasInfo" : return 2;
      case "biDualFeasInfo" : return 0;
      case "presolveLindepNumTruncTries" : return 82;
      // Each Before/After pair returns adjacent codes with "After" one lower; for example,
      // "foldingNumvarBefore" gives 12 and "foldingNumvarAfter" gives 11.
      case "foldingNumvarBefore" : return 12;
      case "foldingNumvarAfter" : return 11;
      case "foldingNumconBefore" : return 10;
      case "foldingNumconAfter" : return 9;
      case "foldingStatus" : return 13;
      case "foldingBiPrimalFeasInfoIsValid" : return 7;
      case "foldingBiPrimalObjInfoIsValid" : return 8;
      case "foldingBiDualFeasInfoIsValid" : return 5;
      case "foldingBiDualObjInfoIsValid" : return 6;
      // As in every lookup here, -1 for an unrecognized or null name cannot collide with a real
      // code, because the lowest code returned is 0.
      default: return -1;
      }
      }
  }
}
