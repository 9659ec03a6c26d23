/*
 * Maps text names to integer codes through five static lookup methods on the partial Parameters
 * class, one per naming family: internal dinf, inftype, iinfitem, internal liinf and liinfitem.
 * Each method compares its argument with a fixed list of string literals in turn and returns the
 * code paired with the first literal equal to it, or -1 when none is. The methods read and write
 * no fields, so they share no state, need no call order and give the same answer for the same
 * input. Being private, they can be reached only from code in the Parameters class, including its
 * other partial declarations.
 */
namespace evnerel.fusion {
	public partial class Parameters 
	{
		/// <summary>
		/// Returns the dinf code for a name, from 0 to 150, or -1 for any other string. The test is
		/// C# string equality, which is ordinal and case-sensitive, so "IntpntMu" or "intpntMu"
		/// with a trailing space yields -1. A null argument compares unequal to every literal
		/// without throwing, so it also yields -1. Since -1 is the only negative result, a check
		/// for a value below zero separates unknown names from real codes. Codes do not follow list
		/// order: the first entry returns 134, and the last entries return values in the 40s.
		/// </summary>
		private static int String_to_internal_dinf_value(string v)
{
  // The chain runs top to bottom and stops at the first equal literal. For example, "intpntMu"
  // fails against the first three names and returns 112 on the fourth test. An unknown name is
  // compared with every entry before the final else returns -1, so lookup cost grows with the list
  // length and with how far down a name sits. A new name needs its own else-if branch placed
  // before the final else. Code 0 is returned by "biDualFeas" near the end of the chain, so a low
  // code does not mean an early match.
  if( v == "sensitivityPrimalTime"            ) return 134;
  else if( v == "sensitivityDualTime"            ) return 133;
  else if( v == "intpntGfeas"            ) return 105;
  else if( v == "intpntMu"            ) return 112;
  else if( v == "intpntTime"            ) return 117;
  else if( v == "intpntInitIterTime"            ) return 107;
  else if( v == "intpntFactorTime"            ) return 103;
  else if( v == "intpntInitSearchTime"            ) return 108;
  else if( v == "intpntFormSearchTime"            ) return 104;
  else if( v == "intpntCorrectorTime"            ) return 50;
  else if( v == "intpntUpdateTime"            ) return 118;
  else if( v == "intpntFactorSetupTime"            ) return 96;
  else if( v == "intpntFactorSchurTime"            ) return 89;
  else if( v == "intpntFactorHatSchurTime"            ) return 86;
  else if( v == "intpntFactorHatSchurPushTime"            ) return 85;
  else if( v == "intpntFactorHatSchurPullTime"            ) return 83;
  else if( v == "intpntFactorBarSchurTime"            ) return 55;
  else if( v == "intpntFactorBarSchurDeTabTime"            ) return 51;
  else if( v == "intpntFactorBarSchurSpTabTime"            ) return 54;
  else if( v == "intpntFactorSparseLTime"            ) return 100;
  else if( v == "intpntFactorSparseLUpdateLastTime"            ) return 102;
  else if( v == "intpntFactorSparseLFactorLastTime"            ) return 98;
  else if( v == "intpntFactorDenseLTime"            ) return 78;
  else if( v == "intpntFactorDenseTime"            ) return 79;
  else if( v == "intpntFactorDenseDotaTime"            ) return 66;
  else if( v == "intpntFactorDenseDotaSolveTime"            ) return 65;
  else if( v == "intpntFactorDenseDotatdotaTime"            ) return 68;
  else if( v == "intpntFactorDenseDotlInitTime"            ) return 75;
  else if( v == "intpntFactorDenseDotlFactorTime"            ) return 74;
  else if( v == "intpntFactorBarSchurUpdateTime"            ) return 63;
  else if( v == "intpntFactorBarSchurUpdateCompressedETime"            ) return 56;
  else if( v == "intpntFactorBarSchurUpdateSparseTime"            ) return 62;
  else if( v == "intpntFactorBarSchurUpdateSparseSyr2kTime"            ) return 61;
  else if( v == "intpntFactorBarSchurUpdateSparseDotTime"            ) return 60;
  else if( v == "intpntFactorBarSchurUpdateDenseTime"            ) return 59;
  else if( v == "intpntFactorBarSchurUpdateDenseSyr2kTime"            ) return 58;
  else if( v == "intpntFactorBarSchurUpdateDenseDotTime"            ) return 57;
  else if( v == "intpntFactorBarSchurPushTime"            ) return 53;
  else if( v == "intpntIterNonCorrectorFlops"            ) return 109;
  else if( v == "intpntIterOneCorrectorFlops"            ) return 110;
  else if( v == "intpntSolveTime"            ) return 116;
  else if( v == "intpntIterRefTime"            ) return 111;
  else if( v == "intpntSolveSparseLTime"            ) return 115;
  else if( v == "intpntSolveDenseLTime"            ) return 114;
  else if( v == "intpntFactorSetupFlops"            ) return 91;
  else if( v == "intpntFactorSetupHatSchurFlops"            ) return 94;
  else if( v == "intpntFactorSchurFlops"            ) return 88;
  else if( v == "intpntFactorHatSchurFlops"            ) return 81;
  else if( v == "intpntFactorHatSchurPushFlops"            ) return 84;
  else if( v == "intpntFactorHatSchurPullFlops"            ) return 82;
  else if( v == "intpntFactorBarSchurFlops"            ) return 52;
  else if( v == "intpntFactorSparseLFlops"            ) return 99;
  else if( v == "intpntFactorMlOrderSparseLFlops"            ) return 87;
  else if( v == "intpntFactorGpOrderSparseLFlops"            ) return 80;
  else if( v == "intpntFactorSparseLUpdateLastFlops"            ) return 101;
  else if( v == "intpntFactorSparseLFactorLastFlops"            ) return 97;
  else if( v == "intpntFactorDenseLFlops"            ) return 77;
  else if( v == "intpntFactorDenseFlops"            ) return 76;
  else if( v == "intpntFactorDenseDotaFlops"            ) return 64;
  else if( v == "intpntFactorDenseDotatdotaFlops"            ) return 67;
  else if( v == "intpntFactorDenseDotlFactor_initFlops"            ) return 72;
  else if( v == "intpntFactorDenseDotlFactorFlops"            ) return 73;
  else if( v == "intpntFactorDenseDotl11FactorFlops"            ) return 69;
  else if( v == "intpntFactorDenseDotl21FactorFlops"            ) return 70;
  else if( v == "intpntFactorDenseDotl22FactorFlops"            ) return 71;
  else if( v == "presolvePrimalLinDepTime"            ) return 126;
  else if( v == "presolveDualLinDepTime"            ) return 122;
  else if( v == "presolveAcoltTime"            ) return 120;
  else if( v == "presolveSetupTime"            ) return 127;
  else if( v == "presolveCheckproTime"            ) return 121;
  else if( v == "presolveDupconTime"            ) return 123;
  else if( v == "presolveDupvarTime"            ) return 124;
  else if( v == "presolveFinalTime"            ) return 125;
  else if( v == "presolveSubDomvarTime"            ) return 128;
  else if( v == "presolveSubRelaxTime"            ) return 129;
  else if( v == "primalSimplexInftime"            ) return 132;
  else if( v == "dualSimplexInftime"            ) return 42;
  else if( v == "intpntGpOrderSavedFlops"            ) return 106;
  else if( v == "intpntFactorSetupDetectDenseTime"            ) return 90;
  else if( v == "intpntFactorSetupMlOrderTime"            ) return 95;
  else if( v == "intpntFactorSetupGpOrderTime"            ) return 93;
  else if( v == "intpntFactorSetupGpOrderPostTime"            ) return 92;
  else if( v == "biInitTime"            ) return 4;
  else if( v == "currentFoldingTime"            ) return 18;
  else if( v == "currentUnfoldingTime"            ) return 41;
  else if( v == "currentPresolveTime"            ) return 20;
  else if( v == "currentPrrsolveEliminatorTime"            ) return 21;
  else if( v == "currentPresolveLinearDependenciesTime"            ) return 19;
  else if( v == "currentDualizerTime"            ) return 17;
  else if( v == "currentUndualizerTime"            ) return 31;
  else if( v == "currentBiInitTime"            ) return 9;
  else if( v == "currentBiPrimalTime"            ) return 15;
  else if( v == "currentBiDualTime"            ) return 8;
  else if( v == "currentBiOptimizer64bitTime"            ) return 11;
  else if( v == "currentBiOptimizer128bitTime"            ) return 10;
  else if( v == "currentBiOptimizerTime"            ) return 12;
  else if( v == "currentBiTime"            ) return 16;
  else if( v == "currentUnfoldBiTime"            ) return 40;
  else if( v == "currentUnfoldBiInitTime"            ) return 33;
  else if( v == "currentUnfoldBiPrimalTime"            ) return 39;
  else if( v == "currentUnfoldBiDualTime"            ) return 32;
  else if( v == "currentUnfoldBiOptimizer64bitTime"            ) return 35;
  else if( v == "currentUnfoldBiOptimizer128bitTime"            ) return 34;
  else if( v == "currentUnfoldBiOptimizerTime"            ) return 36;
  else if( v == "unfoldBiInitializeTime"            ) return 148;
  else if( v == "unfoldBiPrimalTime"            ) return 150;
  else if( v == "unfoldBiDualTime"            ) return 147;
  else if( v == "unfoldBiOptimizerTime"            ) return 149;
  else if( v == "currentUndualizeBiTime"            ) return 30;
  else if( v == "currentUndualizeBiInitTime"            ) return 23;
  else if( v == "currentUndualizeBiPrimalTime"            ) return 29;
  else if( v == "currentUndualizeBiDualTime"            ) return 22;
  else if( v == "currentUndualizeBiOptimizer64bitTime"            ) return 25;
  else if( v == "currentUndualizeBiOptimizer128bitTime"            ) return 24;
  else if( v == "currentUndualizeBiOptimizerTime"            ) return 26;
  else if( v == "undualizeBiInitializeTime"            ) return 143;
  else if( v == "undualizeBiPrimalTime"            ) return 146;
  else if( v == "undualizeBiDualTime"            ) return 142;
  else if( v == "undualizeBiOptimizeTime"            ) return 145;
  else if( v == "undualizeBiOptimize128bitTime"            ) return 144;
  else if( v == "biFactorTime"            ) return 2;
  else if( v == "biFactorWork"            ) return 3;
  else if( v == "moseksimngOpttimeBeforeSolve"            ) return 119;
  else if( v == "simplexMakestateTime"            ) return 139;
  else if( v == "simplexBasiscondition"            ) return 136;
  else if( v == "simplexPrimalObj"            ) return 141;
  else if( v == "simplexPrimalFeas"            ) return 140;
  else if( v == "simplexDualObj"            ) return 138;
  else if( v == "simplexDualFeas"            ) return 137;
  else if( v == "primalDualSimplexTime"            ) return 131;
  else if( v == "primalDualSimplexConvergence"            ) return 130;
  else if( v == "currentBiPrimalDualSimplexTime"            ) return 14;
  else if( v == "currentBiPrimalDualSimplexConvergence"            ) return 13;
  else if( v == "currentUnfoldBiPrimalDualSimplexTime"            ) return 38;
  else if( v == "currentUnfoldBiPrimalDualSimplexConvergence"            ) return 37;
  else if( v == "currentUndualizeBiPrimalDualSimplexTime"            ) return 28;
  else if( v == "currentUndualizeBiPrimalDualSimplexConvergence"            ) return 27;
  else if( v == "simTicks"            ) return 135;
  else if( v == "biInitialBasisCond"            ) return 5;
  else if( v == "biPrimalObj"            ) return 7;
  else if( v == "biDualObj"            ) return 1;
  else if( v == "biPrimalFeas"            ) return 6;
  else if( v == "biDualFeas"            ) return 0;
  else if( v == "intpntPurifyTime"            ) return 113;
  else if( v == "foldingUniqueNzRatio"            ) return 49;
  else if( v == "foldingFactorNnz"            ) return 48;
  else if( v == "foldingBiCrashTime"            ) return 43;
  else if( v == "foldingBiOptimizerPrimalFeas"            ) return 46;
  else if( v == "foldingBiOptimizerPrimalObj"            ) return 47;
  else if( v == "foldingBiOptimizerDualFeas"            ) return 44;
  else if( v == "foldingBiOptimizerDualObj"            ) return 45;
  else return -1;

}


/// <summary>
/// Returns 0, 1 or 2 for the three inftype names and -1 for anything else. That includes null and a
/// name that differs only in letter case, such as "DouType", because the comparison is exact and
/// ordinal.
/// </summary>
private static int String_to_inftype_value(string v)
{
  // At most three comparisons are made. For example, "lintType" matches on the third test and
  // returns 2, while any other string falls through all three to -1.
  if( v == "douType"            ) return 0;
  else if( v == "intType"            ) return 1;
  else if( v == "lintType"            ) return 2;
  else return -1;

}


/// <summary>
/// Returns the iinfitem code for a name, from 0 to 137, or -1 when no literal matches. As in the
/// dinf lookup, matching is exact and case-sensitive, and null yields -1. Codes do not follow list
/// order: the first entry returns 0, but the second returns 3 and the third returns 5.
/// </summary>
private static int String_to_iinfitem_value(string v)
{
  // Worked case: "mioNumvar" is the 23rd name tested and returns 82. "mioPresolvedNumvar" and
  // "mioFinalNumvar", which end in the same text, return 100 and 40. Each test compares whole
  // strings, so a shared prefix or suffix never produces a match. For the same reason, testing
  // "simDualHotstartLu" (120) before "simDualHotstart" (119) is harmless: the shorter name cannot
  // equal the longer literal.
  if( v == "anaProNumCon"            ) return 0;
  else if( v == "anaProNumConLo"            ) return 3;
  else if( v == "anaProNumConUp"            ) return 5;
  else if( v == "anaProNumConRa"            ) return 4;
  else if( v == "anaProNumConEq"            ) return 1;
  else if( v == "anaProNumConFr"            ) return 2;
  else if( v == "anaProNumVar"            ) return 6;
  else if( v == "anaProNumVarLo"            ) return 12;
  else if( v == "anaProNumVarUp"            ) return 14;
  else if( v == "anaProNumVarRa"            ) return 13;
  else if( v == "anaProNumVarEq"            ) return 9;
  else if( v == "anaProNumVarFr"            ) return 10;
  else if( v == "anaProNumVarCont"            ) return 8;
  else if( v == "anaProNumVarBin"            ) return 7;
  else if( v == "anaProNumVarInt"            ) return 11;
  else if( v == "optimizeResponse"            ) return 107;
  else if( v == "presolveNumPrimalPerturbations"            ) return 108;
  else if( v == "concurrentWinningOptimizer"            ) return 15;
  else if( v == "intpntIter"            ) return 18;
  else if( v == "intpntFactorDimDense"            ) return 17;
  else if( v == "intpntSolveDual"            ) return 20;
  else if( v == "mioNodeDepth"            ) return 42;
  else if( v == "mioNumvar"            ) return 82;
  else if( v == "mioNumbin"            ) return 66;
  else if( v == "mioNumint"            ) return 76;
  else if( v == "mioNumcont"            ) return 71;
  else if( v == "mioNumcon"            ) return 68;
  else if( v == "mioNumcone"            ) return 69;
  else if( v == "mioNumqcones"            ) return 80;
  else if( v == "mioNumrqcones"            ) return 81;
  else if( v == "mioNumpexpcones"            ) return 78;
  else if( v == "mioNumdexpcones"            ) return 73;
  else if( v == "mioNumppowcones"            ) return 79;
  else if( v == "mioNumdpowcones"            ) return 75;
  else if( v == "mioNumconevar"            ) return 70;
  else if( v == "mioNumbinconevar"            ) return 67;
  else if( v == "mioNumintconevar"            ) return 77;
  else if( v == "mioNumcontconevar"            ) return 72;
  else if( v == "mioNumdjc"            ) return 74;
  else if( v == "mioPresolvedNumvar"            ) return 100;
  else if( v == "mioPresolvedNumbin"            ) return 84;
  else if( v == "mioPresolvedNumint"            ) return 94;
  else if( v == "mioPresolvedNumcont"            ) return 89;
  else if( v == "mioPresolvedNumcon"            ) return 86;
  else if( v == "mioPresolvedNumcone"            ) return 87;
  else if( v == "mioPresolvedNumqcones"            ) return 98;
  else if( v == "mioPresolvedNumrqcones"            ) return 99;
  else if( v == "mioPresolvedNumpexpcones"            ) return 96;
  else if( v == "mioPresolvedNumdexpcones"            ) return 91;
  else if( v == "mioPresolvedNumppowcones"            ) return 97;
  else if( v == "mioPresolvedNumdpowcones"            ) return 93;
  else if( v == "mioPresolvedNumconevar"            ) return 88;
  else if( v == "mioPresolvedNumbinconevar"            ) return 85;
  else if( v == "mioPresolvedNumintconevar"            ) return 95;
  else if( v == "mioPresolvedNumcontconevar"            ) return 90;
  else if( v == "mioPresolvedNumdjc"            ) return 92;
  else if( v == "mioFinalNumvar"            ) return 40;
  else if( v == "mioFinalNumbin"            ) return 24;
  else if( v == "mioFinalNumint"            ) return 34;
  else if( v == "mioFinalNumcont"            ) return 29;
  else if( v == "mioFinalNumcon"            ) return 26;
  else if( v == "mioFinalNumcone"            ) return 27;
  else if( v == "mioFinalNumqcones"            ) return 38;
  else if( v == "mioFinalNumrqcones"            ) return 39;
  else if( v == "mioFinalNumpexpcones"            ) return 36;
  else if( v == "mioFinalNumdexpcones"            ) return 31;
  else if( v == "mioFinalNumppowcones"            ) return 37;
  else if( v == "mioFinalNumdpowcones"            ) return 33;
  else if( v == "mioFinalNumconevar"            ) return 28;
  else if( v == "mioFinalNumbinconevar"            ) return 25;
  else if( v == "mioFinalNumintconevar"            ) return 35;
  else if( v == "mioFinalNumcontconevar"            ) return 30;
  else if( v == "mioFinalNumdjc"            ) return 32;
  else if( v == "mioCliqueTableSize"            ) return 22;
  else if( v == "mioConstructSolution"            ) return 23;
  else if( v == "mioInitialFeasibleSolution"            ) return 41;
  else if( v == "mioNumIntSolutions"            ) return 48;
  else if( v == "mioObjBoundDefined"            ) return 83;
  else if( v == "mioNumActiveNodes"            ) return 43;
  else if( v == "mioNumRelax"            ) return 49;
  else if( v == "mioNumSolvedNodes"            ) return 65;
  else if( v == "mioNumBranch"            ) return 47;
  else if( v == "mioNumRestarts"            ) return 51;
  else if( v == "mioNumRootCutRounds"            ) return 52;
  else if( v == "mioNumActiveRootCuts"            ) return 44;
  else if( v == "mioTotalNumSelectedCuts"            ) return 102;
  else if( v == "mioNumSelectedCmirCuts"            ) return 54;
  else if( v == "mioNumSelectedCliqueCuts"            ) return 53;
  else if( v == "mioNumSelectedImpliedBoundCuts"            ) return 56;
  else if( v == "mioNumSelectedKnapsackCoverCuts"            ) return 57;
  else if( v == "mioNumSelectedGomoryCuts"            ) return 55;
  else if( v == "mioNumSelectedLiproCuts"            ) return 58;
  else if( v == "mioTotalNumSeparatedCuts"            ) return 103;
  else if( v == "mioNumSeparatedCmirCuts"            ) return 60;
  else if( v == "mioNumSeparatedCliqueCuts"            ) return 59;
  else if( v == "mioNumSeparatedImpliedBoundCuts"            ) return 62;
  else if( v == "mioNumSeparatedKnapsackCoverCuts"            ) return 63;
  else if( v == "mioNumSeparatedGomoryCuts"            ) return 61;
  else if( v == "mioNumSeparatedLiproCuts"            ) return 64;
  else if( v == "mioNumRepeatedPresolve"            ) return 50;
  else if( v == "mioNumBlocksSolvedInPresolve"            ) return 46;
  else if( v == "mioNumBlocksSolvedInBb"            ) return 45;
  else if( v == "mioUserObjCut"            ) return 104;
  else if( v == "mioRelgapSatisfied"            ) return 101;
  else if( v == "mioAbsgapSatisfied"            ) return 21;
  else if( v == "foldingApplied"            ) return 16;
  else if( v == "rdProtype"            ) return 117;
  else if( v == "rdNumcon"            ) return 112;
  else if( v == "rdNumvar"            ) return 116;
  else if( v == "rdNumbarvar"            ) return 111;
  else if( v == "rdNumintvar"            ) return 114;
  else if( v == "rdNumq"            ) return 115;
  else if( v == "simDualDegIter"            ) return 118;
  else if( v == "simDualInfIter"            ) return 121;
  else if( v == "simDualHotstartLu"            ) return 120;
  else if( v == "simPrimalIter"            ) return 129;
  else if( v == "simDualIter"            ) return 122;
  else if( v == "intpntNumThreads"            ) return 19;
  else if( v == "simPrimalInfIter"            ) return 128;
  else if( v == "simPrimalDegIter"            ) return 125;
  else if( v == "simPrimalHotstart"            ) return 126;
  else if( v == "simPrimalHotstartLu"            ) return 127;
  else if( v == "simDualHotstart"            ) return 119;
  else if( v == "solItrProsta"            ) return 135;
  else if( v == "solItrSolsta"            ) return 136;
  else if( v == "solBasProsta"            ) return 131;
  else if( v == "solBasSolsta"            ) return 132;
  else if( v == "solItgProsta"            ) return 133;
  else if( v == "solItgSolsta"            ) return 134;
  else if( v == "simNumcon"            ) return 123;
  else if( v == "simNumvar"            ) return 124;
  else if( v == "optNumcon"            ) return 105;
  else if( v == "optNumvar"            ) return 106;
  else if( v == "stoNumARealloc"            ) return 137;
  else if( v == "rdNumcone"            ) return 113;
  else if( v == "simSolveDual"            ) return 130;
  else if( v == "purifyPrimalSuccess"            ) return 110;
  else if( v == "purifyDualSuccess"            ) return 109;
  else return -1;

}


/// <summary>
/// Returns the internal liinf code for a name, from 0 to 96, or -1 when no literal matches. Some
/// names here also appear in the liinfitem lookup with a different code. "undualizeBiDualIter"
/// gives 92 here but 19 there, and "undualizeBiOptimizer128bitIter" gives 94 here but 21 there. The
/// result therefore depends on which of the two methods is called, not on the name alone.
/// </summary>
private static int String_to_internal_liinf_value(string v)
{
  // Entries are grouped by shared name stem rather than by code. For example, the five
  // currentBiPrimalDualSimplex names return 13, 10, 14, 11 and 12 in that order. Because the tests
  // use full equality, "currentBiPrimalIter" (15) and "currentUnfoldBiPrimalIter" (49) never match
  // each other, even though they share most of their text.
  if( v == "intpntLenbarvar"            ) return 58;
  else if( v == "presolveStackSize"            ) return 59;
  else if( v == "intpntFactorNumNzBefore"            ) return 57;
  else if( v == "intpntFactorNumNzAfter"            ) return 56;
  else if( v == "intpntFactorGpOrderSavedNzs"            ) return 55;
  else if( v == "simplexPrimalIter"            ) return 90;
  else if( v == "simplexDualIter"            ) return 66;
  else if( v == "simplexDualpurifyIter"            ) return 68;
  else if( v == "simplexPrimalTicks"            ) return 91;
  else if( v == "simplexDualTicks"            ) return 67;
  else if( v == "simplexNumGradfreeze"            ) return 80;
  else if( v == "simplexNumMovelock"            ) return 81;
  else if( v == "simplexNumDualIllposedCer"            ) return 76;
  else if( v == "simplexNumCand"            ) return 75;
  else if( v == "simplexHotstartNumColstaInput"            ) return 72;
  else if( v == "simplexHotstartNumColstaAccepted"            ) return 71;
  else if( v == "simplexHotstartNumBasInput"            ) return 70;
  else if( v == "simplexHotstartNumBasAccepted"            ) return 69;
  else if( v == "simplexNumProgressStall"            ) return 84;
  else if( v == "simplexNumRejectStepvalue"            ) return 87;
  else if( v == "simplexNumRejectPivot"            ) return 86;
  else if( v == "simplexNumRejectPinfeascer"            ) return 85;
  else if( v == "simplexNumUnstableBases"            ) return 89;
  else if( v == "simplexNumSingularBases"            ) return 88;
  else if( v == "simplexNumFatalFeasibilityLoss"            ) return 77;
  else if( v == "simplexNumFatalGradientStall"            ) return 78;
  else if( v == "simplexNumFatalPurificationStall"            ) return 79;
  else if( v == "simplexNumPrematureGradscoreweightsInit"            ) return 83;
  else if( v == "simplexNumPrecisionBoost"            ) return 82;
  else if( v == "simplexLuFactorTicks"            ) return 73;
  else if( v == "simplexLuSolveTicks"            ) return 74;
  else if( v == "primalDualSimplexPrimalIter"            ) return 63;
  else if( v == "primalDualSimplexDualIter"            ) return 60;
  else if( v == "primalDualSimplexPrimalNumInfeas"            ) return 64;
  else if( v == "primalDualSimplexDualNumInfeas"            ) return 61;
  else if( v == "primalDualSimplexNumRestarts"            ) return 62;
  else if( v == "currentSimplexPrecision"            ) return 21;
  else if( v == "currentSimplexStage"            ) return 22;
  else if( v == "currentPrimalDualSimplexNumcon"            ) return 19;
  else if( v == "currentPrimalDualSimplexNumvar"            ) return 20;
  else if( v == "currentPrimalDualSimplexDualized"            ) return 18;
  else if( v == "currentBiPrimalDualSimplexPrimalIter"            ) return 13;
  else if( v == "currentBiPrimalDualSimplexDualIter"            ) return 10;
  else if( v == "currentBiPrimalDualSimplexPrimalNumInfeas"            ) return 14;
  else if( v == "currentBiPrimalDualSimplexDualNumInfeas"            ) return 11;
  else if( v == "currentBiPrimalDualSimplexNumRestarts"            ) return 12;
  else if( v == "currentUnfoldBiPrimalDualSimplexPrimalIter"            ) return 47;
  else if( v == "currentUnfoldBiPrimalDualSimplexDualIter"            ) return 44;
  else if( v == "currentUnfoldBiPrimalDualSimplexPrimalNumInfeas"            ) return 48;
  else if( v == "currentUnfoldBiPrimalDualSimplexDualNumInfeas"            ) return 45;
  else if( v == "currentUnfoldBiPrimalDualSimplexNumRestarts"            ) return 46;
  else if( v == "currentUndualizeBiPrimalDualSimplexPrimalIter"            ) return 34;
  else if( v == "currentUndualizeBiPrimalDualSimplexDualIter"            ) return 31;
  else if( v == "currentUndualizeBiPrimalDualSimplexPrimalNumInfeas"            ) return 35;
  else if( v == "currentUndualizeBiPrimalDualSimplexDualNumInfeas"            ) return 32;
  else if( v == "currentUndualizeBiPrimalDualSimplexNumRestarts"            ) return 33;
  else if( v == "refineSimplexIter"            ) return 65;
  else if( v == "currentPresolveLinearDependenciesPrimal"            ) return 17;
  else if( v == "currentPresolveLinearDependenciesDual"            ) return 16;
  else if( v == "biExpectedNumPrimalPushes"            ) return 1;
  else if( v == "biExpectedNumDualPushes"            ) return 0;
  else if( v == "currentBiNumPrimalPushesRemaining"            ) return 6;
  else if( v == "currentBiNumPrimalPushes"            ) return 5;
  else if( v == "currentBiPrimalIter"            ) return 15;
  else if( v == "currentBiNumDualPushes"            ) return 3;
  else if( v == "currentBiNumDualPushesRemaining"            ) return 4;
  else if( v == "currentBiDualIter"            ) return 2;
  else if( v == "currentBiOptimizer64bitIter"            ) return 8;
  else if( v == "currentBiOptimizer128bitIter"            ) return 7;
  else if( v == "currentBiOptimizerIter"            ) return 9;
  else if( v == "foldingTicks"            ) return 54;
  else if( v == "foldingNnzBefore"            ) return 52;
  else if( v == "foldingNnzAfter"            ) return 51;
  else if( v == "foldingNnzTouched"            ) return 53;
  else if( v == "foldingBiUndualizeIter"            ) return 50;
  else if( v == "currentUnfoldBiNumPrimalPushesRemaining"            ) return 41;
  else if( v == "currentUnfoldBiNumPrimalPushes"            ) return 40;
  else if( v == "currentUnfoldBiPrimalIter"            ) return 49;
  else if( v == "currentUnfoldBiNumDualPushes"            ) return 38;
  else if( v == "currentUnfoldBiNumDualPushesRemaining"            ) return 39;
  else if( v == "currentUnfoldBiDualIter"            ) return 37;
  else if( v == "currentUnfoldBiOptimizer64bitIter"            ) return 43;
  else if( v == "currentUnfoldBiOptimizer128bitIter"            ) return 42;
  else if( v == "currentUndualizeBiNumPrimalPushesRemaining"            ) return 27;
  else if( v == "currentUndualizeBiNumPrimalPushes"            ) return 26;
  else if( v == "currentUndualizeBiPrimalIter"            ) return 36;
  else if( v == "currentUndualizeBiNumDualPushes"            ) return 24;
  else if( v == "currentUndualizeBiNumDualPushesRemaining"            ) return 25;
  else if( v == "currentUndualizeBiDualIter"            ) return 23;
  else if( v == "currentUndualizeBiOptimizer64bitIter"            ) return 29;
  else if( v == "currentUndualizeBiOptimizer128bitIter"            ) return 28;
  else if( v == "currentUndualizeBiOptimizerIter"            ) return 30;
  else if( v == "undualizeBiNumDualPushesRemaining"            ) return 93;
  else if( v == "undualizeBiDualIter"            ) return 92;
  else if( v == "undualizeBiOptimizer64bitIter"            ) return 95;
  else if( v == "undualizeBiOptimizer128bitIter"            ) return 94;
  else if( v == "undualizeBiOptimizerIter"            ) return 96;
  else return -1;

}


/// <summary>
/// Returns the liinfitem code for a name, from 0 to 27, or -1 otherwise. It uses the same exact,
/// case-sensitive test as the other lookups, so null and any unlisted name yield -1.
/// </summary>
private static int String_to_liinfitem_value(string v)
{
  // Example trace: "simplexIter" is the last name tested and returns 18 only after the 27 earlier
  // comparisons fail. "simplexPrimalIter", which the internal liinf lookup maps to 90, is not in
  // this list and returns -1 here. Likewise, "rdNumacc" returns 14 here but -1 from every other
  // method in this class.
  if( v == "anaProScalarizedConstraintMatrixNumRows"            ) return 2;
  else if( v == "anaProScalarizedConstraintMatrixNumColumns"            ) return 0;
  else if( v == "anaProScalarizedConstraintMatrixNumNz"            ) return 1;
  else if( v == "mioAnz"            ) return 7;
  else if( v == "mioPresolvedAnz"            ) return 12;
  else if( v == "mioFinalAnz"            ) return 8;
  else if( v == "mioSimplexIter"            ) return 13;
  else if( v == "mioIntpntIter"            ) return 9;
  else if( v == "mioNumPrimIllposedCer"            ) return 11;
  else if( v == "mioNumDualIllposedCer"            ) return 10;
  else if( v == "biPrimalIter"            ) return 5;
  else if( v == "biDualIter"            ) return 4;
  else if( v == "biCleanIter"            ) return 3;
  else if( v == "unfoldBiPrimalIter"            ) return 27;
  else if( v == "unfoldBiDualIter"            ) return 23;
  else if( v == "unfoldBiOptimizer64bitIter"            ) return 25;
  else if( v == "unfoldBiOptimizer128bitIter"            ) return 24;
  else if( v == "undualizeBiPrimalIter"            ) return 22;
  else if( v == "undualizeBiDualIter"            ) return 19;
  else if( v == "undualizeBiOptimize64bitIter"            ) return 20;
  else if( v == "undualizeBiOptimizer128bitIter"            ) return 21;
  else if( v == "intpntFactorNumNz"            ) return 6;
  else if( v == "unfoldBiOptimizerIter"            ) return 26;
  else if( v == "rdNumacc"            ) return 14;
  else if( v == "rdNumdjc"            ) return 16;
  else if( v == "rdNumanz"            ) return 15;
  else if( v == "rdNumqnz"            ) return 17;
  else if( v == "simplexIter"            ) return 18;
  else return -1;

}

	}
}
