/*
 * Turns string keys into integer codes through five separate lookup tables, one private static
 * method per table. Each method compares its argument with a chain of string literals in turn,
 * returns the code of the first literal that matches, and returns -1 when none does. The methods
 * share no state and call nothing else, so they can be called in any order and any number of times
 * with the same result. A code has no link to where its key sits in the chain, so it can only be
 * read from the table, never worked out from position. Because the methods are private, only code
 * of Parameters, in any of its partial parts, can reach them.
 */
using evnerel;
namespace evnerel.fusion
{
  public partial class Parameters
  {

    /// <summary>
    /// Looks up a key of the dinf table by testing it against each literal from top to bottom with
    /// the string == operator. That comparison is ordinal and case-sensitive, so "IntpntMu", or
    /// "intpntMu" with a trailing space, falls through every test and gets -1. A null argument is
    /// unequal to every literal, so it also yields -1 and throws nothing. A lookup makes up to one
    /// comparison per entry, so keys near the end, such as "foldingBiOptimizerDualObj", cost the
    /// most.
    /// </summary>
    private static int String_to_internal_dinf_value(string v)
    {
      // Codes do not follow listing order. This first entry gives 136, while "biDualFeas" near the
      // end gives 0. A new entry's number must therefore come from the table it mirrors, not from
      // where it is placed in the chain.
      if (v == "sensitivityPrimalTime") return 136;
      if (v == "sensitivityDualTime") return 135;
      if (v == "intpntGfeas") return 105;
      // Worked example: "intpntMu" fails the three comparisons above and returns 114 here, on the
      // fourth test.
      if (v == "intpntMu") return 114;
      if (v == "intpntIpfacFactorTime") return 109;
      if (v == "intpntIpfacSolveTime") return 110;
      if (v == "intpntTime") return 119;
      if (v == "intpntInitIterTime") return 107;
      if (v == "intpntFactorTime") return 103;
      if (v == "intpntInitSearchTime") return 108;
      if (v == "intpntFormSearchTime") return 104;
      if (v == "intpntCorrectorTime") return 50;
      if (v == "intpntUpdateTime") return 120;
      if (v == "intpntFactorSetupTime") return 96;
      if (v == "intpntFactorSchurTime") return 89;
      if (v == "intpntFactorHatSchurTime") return 86;
      if (v == "intpntFactorHatSchurPushTime") return 85;
      if (v == "intpntFactorHatSchurPullTime") return 83;
      if (v == "intpntFactorBarSchurTime") return 55;
      if (v == "intpntFactorBarSchurDeTabTime") return 51;
      if (v == "intpntFactorBarSchurSpTabTime") return 54;
      if (v == "intpntFactorSparseLTime") return 100;
      if (v == "intpntFactorSparseLUpdateLastTime") return 102;
      if (v == "intpntFactorSparseLFactorLastTime") return 98;
      if (v == "intpntFactorDenseLTime") return 78;
      if (v == "intpntFactorDenseTime") return 79;
      if (v == "intpntFactorDenseDotaTime") return 66;
      // Comparisons are whole-string, so the shorter key on the line above does not catch this
      // longer one, and each needs its own entry. A bare prefix such as "intpntFactorDenseDota"
      // matches neither line and returns -1.
      if (v == "intpntFactorDenseDotaSolveTime") return 65;
      if (v == "intpntFactorDenseDotatdotaTime") return 68;
      if (v == "intpntFactorDenseDotlInitTime") return 75;
      if (v == "intpntFactorDenseDotlFactorTime") return 74;
      if (v == "intpntFactorBarSchurUpdateTime") return 63;
      if (v == "intpntFactorBarSchurUpdateCompressedETime") return 56;
      if (v == "intpntFactorBarSchurUpdateSparseTime") return 62;
      if (v == "intpntFactorBarSchurUpdateSparseSyr2kTime") return 61;
      if (v == "intpntFactorBarSchurUpdateSparseDotTime") return 60;
      if (v == "intpntFactorBarSchurUpdateDenseTime") return 59;
      if (v == "intpntFactorBarSchurUpdateDenseSyr2kTime") return 58;
      if (v == "intpntFactorBarSchurUpdateDenseDotTime") return 57;
      if (v == "intpntFactorBarSchurPushTime") return 53;
      if (v == "intpntIterNonCorrectorFlops") return 111;
      if (v == "intpntIterOneCorrectorFlops") return 112;
      if (v == "intpntSolveTime") return 118;
      if (v == "intpntIterRefTime") return 113;
      if (v == "intpntSolveSparseLTime") return 117;
      if (v == "intpntSolveDenseLTime") return 116;
      if (v == "intpntFactorSetupFlops") return 91;
      if (v == "intpntFactorSetupHatSchurFlops") return 94;
      if (v == "intpntFactorSchurFlops") return 88;
      if (v == "intpntFactorHatSchurFlops") return 81;
      if (v == "intpntFactorHatSchurPushFlops") return 84;
      if (v == "intpntFactorHatSchurPullFlops") return 82;
      if (v == "intpntFactorBarSchurFlops") return 52;
      if (v == "intpntFactorSparseLFlops") return 99;
      if (v == "intpntFactorMlOrderSparseLFlops") return 87;
      if (v == "intpntFactorGpOrderSparseLFlops") return 80;
      if (v == "intpntFactorSparseLUpdateLastFlops") return 101;
      if (v == "intpntFactorSparseLFactorLastFlops") return 97;
      if (v == "intpntFactorDenseLFlops") return 77;
      if (v == "intpntFactorDenseFlops") return 76;
      if (v == "intpntFactorDenseDotaFlops") return 64;
      if (v == "intpntFactorDenseDotatdotaFlops") return 67;
      // The underscore is part of this key, so the text must match character for character,
      // including the underscore, to return 72.
      if (v == "intpntFactorDenseDotlFactor_initFlops") return 72;
      if (v == "intpntFactorDenseDotlFactorFlops") return 73;
      if (v == "intpntFactorDenseDotl11FactorFlops") return 69;
      if (v == "intpntFactorDenseDotl21FactorFlops") return 70;
      if (v == "intpntFactorDenseDotl22FactorFlops") return 71;
      if (v == "presolvePrimalLinDepTime") return 128;
      if (v == "presolveDualLinDepTime") return 124;
      if (v == "presolveAcoltTime") return 122;
      if (v == "presolveSetupTime") return 129;
      if (v == "presolveCheckproTime") return 123;
      if (v == "presolveDupconTime") return 125;
      if (v == "presolveDupvarTime") return 126;
      if (v == "presolveFinalTime") return 127;
      if (v == "presolveSubDomvarTime") return 130;
      if (v == "presolveSubRelaxTime") return 131;
      if (v == "primalSimplexInftime") return 134;
      if (v == "dualSimplexInftime") return 42;
      if (v == "intpntGpOrderSavedFlops") return 106;
      if (v == "intpntFactorSetupDetectDenseTime") return 90;
      if (v == "intpntFactorSetupMlOrderTime") return 95;
      if (v == "intpntFactorSetupGpOrderTime") return 93;
      if (v == "intpntFactorSetupGpOrderPostTime") return 92;
      if (v == "biInitTime") return 4;
      if (v == "currentFoldingTime") return 18;
      if (v == "currentUnfoldingTime") return 41;
      if (v == "currentPresolveTime") return 20;
      if (v == "currentPrrsolveEliminatorTime") return 21;
      if (v == "currentPresolveLinearDependenciesTime") return 19;
      if (v == "currentDualizerTime") return 17;
      if (v == "currentUndualizerTime") return 31;
      if (v == "currentBiInitTime") return 9;
      if (v == "currentBiPrimalTime") return 15;
      if (v == "currentBiDualTime") return 8;
      // The 64bit and 128bit variants return 11 and 10, one below the other but in reverse numeric
      // order. This shows again that neighbouring entries need not have neighbouring or ascending
      // codes.
      if (v == "currentBiOptimizer64bitTime") return 11;
      if (v == "currentBiOptimizer128bitTime") return 10;
      if (v == "currentBiOptimizerTime") return 12;
      if (v == "currentBiTime") return 16;
      if (v == "currentUnfoldBiTime") return 40;
      if (v == "currentUnfoldBiInitTime") return 33;
      if (v == "currentUnfoldBiPrimalTime") return 39;
      if (v == "currentUnfoldBiDualTime") return 32;
      if (v == "currentUnfoldBiOptimizer64bitTime") return 35;
      if (v == "currentUnfoldBiOptimizer128bitTime") return 34;
      if (v == "currentUnfoldBiOptimizerTime") return 36;
      // The unprefixed "unfoldBi..." keys are distinct from the "currentUnfoldBi..." keys above
      // and have their own codes. For example, "unfoldBiInitializeTime" gives 146, while
      // "currentUnfoldBiInitTime" gives 33.
      if (v == "unfoldBiInitializeTime") return 146;
      if (v == "unfoldBiPrimalTime") return 148;
      if (v == "unfoldBiDualTime") return 145;
      if (v == "unfoldBiOptimizerTime") return 147;
      if (v == "currentUndualizeBiTime") return 30;
      if (v == "currentUndualizeBiInitTime") return 23;
      if (v == "currentUndualizeBiPrimalTime") return 29;
      if (v == "currentUndualizeBiDualTime") return 22;
      if (v == "currentUndualizeBiOptimizer64bitTime") return 25;
      if (v == "currentUndualizeBiOptimizer128bitTime") return 24;
      if (v == "currentUndualizeBiOptimizerTime") return 26;
      if (v == "undualizeBiInitializeTime") return 141;
      if (v == "undualizeBiPrimalTime") return 144;
      if (v == "undualizeBiDualTime") return 140;
      if (v == "undualizeBiOptimizeTime") return 143;
      if (v == "undualizeBiOptimize128bitTime") return 142;
      if (v == "biFactorTime") return 2;
      if (v == "biFactorWork") return 3;
      if (v == "moseksimngOpttimeBeforeSolve") return 121;
      if (v == "simplexMakestateTime") return 139;
      if (v == "simplexBasiscondition") return 138;
      if (v == "primalDualSimplexTime") return 133;
      if (v == "primalDualSimplexConvergence") return 132;
      if (v == "currentBiPrimalDualSimplexTime") return 14;
      if (v == "currentBiPrimalDualSimplexConvergence") return 13;
      if (v == "currentUnfoldBiPrimalDualSimplexTime") return 38;
      if (v == "currentUnfoldBiPrimalDualSimplexConvergence") return 37;
      if (v == "currentUndualizeBiPrimalDualSimplexTime") return 28;
      if (v == "currentUndualizeBiPrimalDualSimplexConvergence") return 27;
      if (v == "simTicks") return 137;
      if (v == "biInitialBasisCond") return 5;
      if (v == "biPrimalObj") return 7;
      if (v == "biDualObj") return 1;
      if (v == "biPrimalFeas") return 6;
      // Code 0 is a valid result in this table and belongs to this near-final entry. Callers must
      // therefore test the result against -1, not against zero, to detect a missing key.
      if (v == "biDualFeas") return 0;
      if (v == "intpntPurifyTime") return 115;
      if (v == "foldingUniqueNzRatio") return 49;
      if (v == "foldingFactorNnz") return 48;
      if (v == "foldingBiCrashTime") return 43;
      if (v == "foldingBiOptimizerPrimalFeas") return 46;
      if (v == "foldingBiOptimizerPrimalObj") return 47;
      if (v == "foldingBiOptimizerDualFeas") return 44;
      if (v == "foldingBiOptimizerDualObj") return 45;
      // Any input that matched no literal, including null, ends here. Every code returned above is
      // zero or positive, so -1 cannot be confused with a real entry.
      return -1;
    }
    /// <summary>
    /// Maps the three inftype names to 0, 1 and 2. Here, unlike the other tables, listing order and
    /// code happen to coincide. Matching is exact, so "DouType" or "int" returns -1.
    /// </summary>
    private static int String_to_inftype_value(string v)
    {
      // Worked example: "douType" matches on the first comparison and returns 0. "lintType" fails
      // two tests and returns 2 on the third.
      if (v == "douType") return 0;
      if (v == "intType") return 1;
      if (v == "lintType") return 2;
      return -1;
    }
    /// <summary>
    /// Resolves iinfitem keys in the same way as the dinf lookup: ordinal, case-sensitive equality
    /// tested top to bottom, with the first match returned and -1 otherwise. Keys for the plain,
    /// presolved and final stages are grouped by name, but their codes interleave. For example,
    /// "mioNumvar" gives 82, "mioPresolvedNumvar" gives 100 and "mioFinalNumvar" gives 40.
    /// </summary>
    private static int String_to_iinfitem_value(string v)
    {
      // "anaProNumCon" returns 0 on the very first comparison. Longer keys that start with the
      // same text, such as "anaProNumConLo", are not equal to it, so they skip this line and match
      // their own entry below, in that case returning 3.
      if (v == "anaProNumCon") return 0;
      if (v == "anaProNumConLo") return 3;
      if (v == "anaProNumConUp") return 5;
      if (v == "anaProNumConRa") return 4;
      if (v == "anaProNumConEq") return 1;
      if (v == "anaProNumConFr") return 2;
      if (v == "anaProNumVar") return 6;
      if (v == "anaProNumVarLo") return 12;
      if (v == "anaProNumVarUp") return 14;
      if (v == "anaProNumVarRa") return 13;
      if (v == "anaProNumVarEq") return 9;
      if (v == "anaProNumVarFr") return 10;
      if (v == "anaProNumVarCont") return 8;
      if (v == "anaProNumVarBin") return 7;
      if (v == "anaProNumVarInt") return 11;
      // "optimizeResponse" sits between low-numbered keys yet returns 107. Moving a line changes
      // only how many comparisons run before it is reached, not the code it returns, as long as
      // the same key does not appear twice in the chain.
      if (v == "optimizeResponse") return 107;
      if (v == "presolveNumPrimalPerturbations") return 108;
      if (v == "concurrentWinningOptimizer") return 15;
      if (v == "intpntIter") return 18;
      if (v == "intpntFactorDimDense") return 17;
      if (v == "intpntSolveDual") return 20;
      if (v == "mioNodeDepth") return 42;
      if (v == "mioNumvar") return 82;
      if (v == "mioNumbin") return 66;
      if (v == "mioNumint") return 76;
      if (v == "mioNumcont") return 71;
      if (v == "mioNumcon") return 68;
      if (v == "mioNumcone") return 69;
      if (v == "mioNumqcones") return 80;
      if (v == "mioNumrqcones") return 81;
      if (v == "mioNumpexpcones") return 78;
      if (v == "mioNumdexpcones") return 73;
      if (v == "mioNumppowcones") return 79;
      if (v == "mioNumdpowcones") return 75;
      if (v == "mioNumconevar") return 70;
      if (v == "mioNumbinconevar") return 67;
      if (v == "mioNumintconevar") return 77;
      if (v == "mioNumcontconevar") return 72;
      if (v == "mioNumdjc") return 74;
      if (v == "mioPresolvedNumvar") return 100;
      if (v == "mioPresolvedNumbin") return 84;
      if (v == "mioPresolvedNumint") return 94;
      if (v == "mioPresolvedNumcont") return 89;
      if (v == "mioPresolvedNumcon") return 86;
      if (v == "mioPresolvedNumcone") return 87;
      if (v == "mioPresolvedNumqcones") return 98;
      if (v == "mioPresolvedNumrqcones") return 99;
      if (v == "mioPresolvedNumpexpcones") return 96;
      if (v == "mioPresolvedNumdexpcones") return 91;
      if (v == "mioPresolvedNumppowcones") return 97;
      if (v == "mioPresolvedNumdpowcones") return 93;
      if (v == "mioPresolvedNumconevar") return 88;
      if (v == "mioPresolvedNumbinconevar") return 85;
      if (v == "mioPresolvedNumintconevar") return 95;
      if (v == "mioPresolvedNumcontconevar") return 90;
      if (v == "mioPresolvedNumdjc") return 92;
      // The final-stage counts form a third block, mostly in the 24–40 range, separate from the
      // plain block (66–82) and the presolved block (84–100). Their codes do not follow one fixed
      // offset from each other, so each entry must be copied on its own.
      if (v == "mioFinalNumvar") return 40;
      if (v == "mioFinalNumbin") return 24;
      if (v == "mioFinalNumint") return 34;
      if (v == "mioFinalNumcont") return 29;
      if (v == "mioFinalNumcon") return 26;
      if (v == "mioFinalNumcone") return 27;
      if (v == "mioFinalNumqcones") return 38;
      if (v == "mioFinalNumrqcones") return 39;
      if (v == "mioFinalNumpexpcones") return 36;
      if (v == "mioFinalNumdexpcones") return 31;
      if (v == "mioFinalNumppowcones") return 37;
      if (v == "mioFinalNumdpowcones") return 33;
      if (v == "mioFinalNumconevar") return 28;
      if (v == "mioFinalNumbinconevar") return 25;
      if (v == "mioFinalNumintconevar") return 35;
      if (v == "mioFinalNumcontconevar") return 30;
      if (v == "mioFinalNumdjc") return 32;
      if (v == "mioCliqueTableSize") return 22;
      if (v == "mioConstructSolution") return 23;
      if (v == "mioInitialFeasibleSolution") return 41;
      if (v == "mioNumIntSolutions") return 48;
      if (v == "mioObjBoundDefined") return 83;
      if (v == "mioNumActiveNodes") return 43;
      if (v == "mioNumRelax") return 49;
      if (v == "mioNumSolvedNodes") return 65;
      if (v == "mioNumBranch") return 47;
      if (v == "mioNumRestarts") return 51;
      if (v == "mioNumRootCutRounds") return 52;
      if (v == "mioNumActiveRootCuts") return 44;
      if (v == "mioTotalNumSelectedCuts") return 102;
      if (v == "mioNumSelectedCmirCuts") return 54;
      if (v == "mioNumSelectedCliqueCuts") return 53;
      if (v == "mioNumSelectedImpliedBoundCuts") return 56;
      if (v == "mioNumSelectedKnapsackCoverCuts") return 57;
      if (v == "mioNumSelectedGomoryCuts") return 55;
      if (v == "mioNumSelectedLiproCuts") return 58;
      if (v == "mioTotalNumSeparatedCuts") return 103;
      if (v == "mioNumSeparatedCmirCuts") return 60;
      if (v == "mioNumSeparatedCliqueCuts") return 59;
      if (v == "mioNumSeparatedImpliedBoundCuts") return 62;
      if (v == "mioNumSeparatedKnapsackCoverCuts") return 63;
      if (v == "mioNumSeparatedGomoryCuts") return 61;
      if (v == "mioNumSeparatedLiproCuts") return 64;
      if (v == "mioNumRepeatedPresolve") return 50;
      if (v == "mioNumBlocksSolvedInPresolve") return 46;
      if (v == "mioNumBlocksSolvedInBb") return 45;
      if (v == "mioUserObjCut") return 104;
      if (v == "mioRelgapSatisfied") return 101;
      if (v == "mioAbsgapSatisfied") return 21;
      if (v == "foldingApplied") return 16;
      if (v == "rdProtype") return 117;
      if (v == "rdNumcon") return 112;
      if (v == "rdNumvar") return 116;
      if (v == "rdNumbarvar") return 111;
      if (v == "rdNumintvar") return 114;
      if (v == "rdNumq") return 115;
      if (v == "simDualDegIter") return 118;
      if (v == "simDualInfIter") return 121;
      if (v == "simDualHotstartLu") return 120;
      if (v == "simPrimalIter") return 129;
      if (v == "simDualIter") return 122;
      // "intpntNumThreads" is listed among the simplex entries, but its code 19 depends only on
      // this literal, not on its neighbours.
      if (v == "intpntNumThreads") return 19;
      if (v == "simPrimalInfIter") return 128;
      if (v == "simPrimalDegIter") return 125;
      if (v == "simPrimalHotstart") return 126;
      if (v == "simPrimalHotstartLu") return 127;
      if (v == "simDualHotstart") return 119;
      // The solution keys come in pairs that differ only in their middle part (Itr, Bas, Itg).
      // Exact matching keeps each pair apart, so "solItrSolsta" returns 136 and never the 135 of
      // "solItrProsta".
      if (v == "solItrProsta") return 135;
      if (v == "solItrSolsta") return 136;
      if (v == "solBasProsta") return 131;
      if (v == "solBasSolsta") return 132;
      if (v == "solItgProsta") return 133;
      if (v == "solItgSolsta") return 134;
      if (v == "simNumcon") return 123;
      if (v == "simNumvar") return 124;
      if (v == "optNumcon") return 105;
      if (v == "optNumvar") return 106;
      if (v == "stoNumARealloc") return 137;
      if (v == "rdNumcone") return 113;
      if (v == "simSolveDual") return 130;
      if (v == "purifyPrimalSuccess") return 110;
      if (v == "purifyDualSuccess") return 109;
      // No iinfitem entry matched. As in the dinf lookup, every real code above is non-negative,
      // so -1 unambiguously means the key is unknown.
      return -1;
    }
    /// <summary>
    /// Resolves keys of the internal liinf table, again by exact top-to-bottom comparison, with -1
    /// when no match is found. Some names also appear in the liinfitem table with a different code.
    /// "undualizeBiDualIter" gives 94 here but 19 from String_to_liinfitem_value, so the choice of
    /// method, not the key alone, decides the code returned.
    /// </summary>
    private static int String_to_internal_liinf_value(string v)
    {
      if (v == "intpntLenbarvar") return 58;
      if (v == "presolveStackSize") return 61;
      if (v == "intpntPeakMemoryBefore") return 60;
      if (v == "intpntPeakMemoryAfter") return 59;
      if (v == "intpntFactorNumNzBefore") return 57;
      if (v == "intpntFactorNumNzAfter") return 56;
      if (v == "intpntFactorGpOrderSavedNzs") return 55;
      // The primal and dual counterparts are separate keys with unrelated codes.
      // "simplexPrimalIter" gives 92, while "simplexDualIter" gives 68.
      if (v == "simplexPrimalIter") return 92;
      if (v == "simplexDualIter") return 68;
      if (v == "simplexDualpurifyIter") return 70;
      if (v == "simplexPrimalTicks") return 93;
      if (v == "simplexDualTicks") return 69;
      if (v == "simplexNumGradfreeze") return 82;
      if (v == "simplexNumMovelock") return 83;
      if (v == "simplexNumDualIllposedCer") return 78;
      if (v == "simplexNumCand") return 77;
      if (v == "simplexHotstartNumColstaInput") return 74;
      if (v == "simplexHotstartNumColstaAccepted") return 73;
      if (v == "simplexHotstartNumBasInput") return 72;
      if (v == "simplexHotstartNumBasAccepted") return 71;
      if (v == "simplexNumProgressStall") return 86;
      if (v == "simplexNumRejectStepvalue") return 89;
      if (v == "simplexNumRejectPivot") return 88;
      if (v == "simplexNumRejectPinfeascer") return 87;
      if (v == "simplexNumUnstableBases") return 91;
      if (v == "simplexNumSingularBases") return 90;
      if (v == "simplexNumFatalFeasibilityLoss") return 79;
      if (v == "simplexNumFatalGradientStall") return 80;
      if (v == "simplexNumFatalPurificationStall") return 81;
      if (v == "simplexNumPrematureGradscoreweightsInit") return 85;
      if (v == "simplexNumPrecisionBoost") return 84;
      if (v == "simplexLuFactorTicks") return 75;
      if (v == "simplexLuSolveTicks") return 76;
      if (v == "primalDualSimplexPrimalIter") return 65;
      if (v == "primalDualSimplexDualIter") return 62;
      if (v == "primalDualSimplexPrimalNumInfeas") return 66;
      if (v == "primalDualSimplexDualNumInfeas") return 63;
      if (v == "primalDualSimplexNumRestarts") return 64;
      if (v == "currentSimplexPrecision") return 21;
      if (v == "currentSimplexStage") return 22;
      if (v == "currentPrimalDualSimplexNumcon") return 19;
      if (v == "currentPrimalDualSimplexNumvar") return 20;
      if (v == "currentPrimalDualSimplexDualized") return 18;
      if (v == "currentBiPrimalDualSimplexPrimalIter") return 13;
      if (v == "currentBiPrimalDualSimplexDualIter") return 10;
      if (v == "currentBiPrimalDualSimplexPrimalNumInfeas") return 14;
      if (v == "currentBiPrimalDualSimplexDualNumInfeas") return 11;
      if (v == "currentBiPrimalDualSimplexNumRestarts") return 12;
      if (v == "currentUnfoldBiPrimalDualSimplexPrimalIter") return 47;
      if (v == "currentUnfoldBiPrimalDualSimplexDualIter") return 44;
      if (v == "currentUnfoldBiPrimalDualSimplexPrimalNumInfeas") return 48;
      if (v == "currentUnfoldBiPrimalDualSimplexDualNumInfeas") return 45;
      if (v == "currentUnfoldBiPrimalDualSimplexNumRestarts") return 46;
      if (v == "currentUndualizeBiPrimalDualSimplexPrimalIter") return 34;
      if (v == "currentUndualizeBiPrimalDualSimplexDualIter") return 31;
      if (v == "currentUndualizeBiPrimalDualSimplexPrimalNumInfeas") return 35;
      if (v == "currentUndualizeBiPrimalDualSimplexDualNumInfeas") return 32;
      if (v == "currentUndualizeBiPrimalDualSimplexNumRestarts") return 33;
      if (v == "refineSimplexIter") return 67;
      if (v == "currentPresolveLinearDependenciesPrimal") return 17;
      if (v == "currentPresolveLinearDependenciesDual") return 16;
      if (v == "biExpectedNumPrimalPushes") return 1;
      // "biExpectedNumDualPushes" yields 0, a valid code. Only -1 signals a miss.
      if (v == "biExpectedNumDualPushes") return 0;
      if (v == "currentBiNumPrimalPushesRemaining") return 6;
      if (v == "currentBiNumPrimalPushes") return 5;
      if (v == "currentBiPrimalIter") return 15;
      if (v == "currentBiNumDualPushes") return 3;
      if (v == "currentBiNumDualPushesRemaining") return 4;
      if (v == "currentBiDualIter") return 2;
      if (v == "currentBiOptimizer64bitIter") return 8;
      if (v == "currentBiOptimizer128bitIter") return 7;
      if (v == "currentBiOptimizerIter") return 9;
      if (v == "foldingTicks") return 54;
      if (v == "foldingNnzBefore") return 52;
      if (v == "foldingNnzAfter") return 51;
      if (v == "foldingNnzTouched") return 53;
      if (v == "foldingBiUndualizeIter") return 50;
      if (v == "currentUnfoldBiNumPrimalPushesRemaining") return 41;
      if (v == "currentUnfoldBiNumPrimalPushes") return 40;
      if (v == "currentUnfoldBiPrimalIter") return 49;
      if (v == "currentUnfoldBiNumDualPushes") return 38;
      if (v == "currentUnfoldBiNumDualPushesRemaining") return 39;
      if (v == "currentUnfoldBiDualIter") return 37;
      if (v == "currentUnfoldBiOptimizer64bitIter") return 43;
      if (v == "currentUnfoldBiOptimizer128bitIter") return 42;
      if (v == "currentUndualizeBiNumPrimalPushesRemaining") return 27;
      if (v == "currentUndualizeBiNumPrimalPushes") return 26;
      if (v == "currentUndualizeBiPrimalIter") return 36;
      if (v == "currentUndualizeBiNumDualPushes") return 24;
      if (v == "currentUndualizeBiNumDualPushesRemaining") return 25;
      if (v == "currentUndualizeBiDualIter") return 23;
      if (v == "currentUndualizeBiOptimizer64bitIter") return 29;
      if (v == "currentUndualizeBiOptimizer128bitIter") return 28;
      if (v == "currentUndualizeBiOptimizerIter") return 30;
      if (v == "undualizeBiNumDualPushesRemaining") return 95;
      // This key also appears in String_to_liinfitem_value, where it maps to 19. Here it returns
      // 94, so the two methods must not be treated as interchangeable.
      if (v == "undualizeBiDualIter") return 94;
      if (v == "undualizeBiOptimizer64bitIter") return 97;
      if (v == "undualizeBiOptimizer128bitIter") return 96;
      if (v == "undualizeBiOptimizerIter") return 98;
      // No liinf entry matched, including the null case.
      return -1;
    }
    /// <summary>
    /// Resolves liinfitem keys with the same exact, ordered comparisons. Its 28 entries return the
    /// codes 0 through 27, each exactly once. A recognised key therefore always gives a value in
    /// 0–27, and every other input, null included, gives -1.
    /// </summary>
    private static int String_to_liinfitem_value(string v)
    {
      // Worked example: "anaProScalarizedConstraintMatrixNumRows" matches the first test and
      // returns 2. The "NumColumns" key fails one comparison and returns 0 on the second test.
      if (v == "anaProScalarizedConstraintMatrixNumRows") return 2;
      if (v == "anaProScalarizedConstraintMatrixNumColumns") return 0;
      if (v == "anaProScalarizedConstraintMatrixNumNz") return 1;
      if (v == "mioAnz") return 7;
      if (v == "mioPresolvedAnz") return 12;
      if (v == "mioFinalAnz") return 8;
      if (v == "mioSimplexIter") return 13;
      if (v == "mioIntpntIter") return 9;
      if (v == "mioNumPrimIllposedCer") return 11;
      if (v == "mioNumDualIllposedCer") return 10;
      if (v == "biPrimalIter") return 5;
      if (v == "biDualIter") return 4;
      if (v == "biCleanIter") return 3;
      if (v == "unfoldBiPrimalIter") return 27;
      if (v == "unfoldBiDualIter") return 23;
      if (v == "unfoldBiOptimizer64bitIter") return 25;
      if (v == "unfoldBiOptimizer128bitIter") return 24;
      if (v == "undualizeBiPrimalIter") return 22;
      // The same text as an entry of String_to_internal_liinf_value. In this table it returns 19,
      // not 94.
      if (v == "undualizeBiDualIter") return 19;
      if (v == "undualizeBiOptimize64bitIter") return 20;
      if (v == "undualizeBiOptimizer128bitIter") return 21;
      if (v == "intpntFactorNumNz") return 6;
      if (v == "unfoldBiOptimizerIter") return 26;
      if (v == "rdNumacc") return 14;
      if (v == "rdNumdjc") return 16;
      if (v == "rdNumanz") return 15;
      if (v == "rdNumqnz") return 17;
      // "simplexIter" is reached only after 27 failed comparisons and returns 18. It is distinct
      // from the liinf keys "simplexPrimalIter" and "simplexDualIter", which do not match here.
      if (v == "simplexIter") return 18;
      // Sentinel for any key outside the 28 listed above.
      return -1;
    }
  }
}
