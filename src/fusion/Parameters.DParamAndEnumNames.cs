/*
 * Turns text names into integer codes, with one private static lookup per table, such as
 * String_to_dparam_value or String_to_callbackcode_value. Each lookup compares its argument with
 * string literals using C# ==, which is an exact, case-sensitive ordinal comparison, and returns
 * the code paired with the matching name. If nothing matches it returns -1. Every matched code is
 * a non-negative literal, so -1 can never be mistaken for a real result. In the larger tables the
 * codes do not follow the order in which the names are listed, so a code must be read from its
 * table and cannot be worked out from position or spelling.
 */
using evnerel;

namespace evnerel.fusion
{
    public partial class Parameters
    {

        /// <summary>
        /// Checks v against each name in turn and returns the paired code. For example,
        /// "dataTolCjLarge" matches the first test and gives 12, while "DataTolCjLarge" matches
        /// nothing, because case counts, and falls through to -1. An unknown name costs one
        /// comparison per entry before -1 is reached.
        /// </summary>
        private static int String_to_dparam_value(string v)
        {
            {
                // Each name appears once in this table, so the order of the tests only affects how
                // soon a match is found; reordering them changes no result.
                if ((v) == ("dataTolCjLarge"))
                    return 12;
                if ((v) == ("dataTolCHuge"))
                    return 11;
                if ((v) == ("dataTolAijLarge"))
                    return 8;
                if ((v) == ("dataTolAijHuge"))
                    return 7;
                // Names that share a stem still get unrelated codes: dataSymMatTol gives 4,
                // dataSymMatTolLarge gives 6 and dataSymMatTolHuge gives 5.
                if ((v) == ("dataSymMatTol"))
                    return 4;
                if ((v) == ("dataSymMatTolLarge"))
                    return 6;
                if ((v) == ("dataSymMatTolHuge"))
                    return 5;
                if ((v) == ("dataTolBoundInf"))
                    return 9;
                if ((v) == ("dataTolBoundWrn"))
                    return 10;
                if ((v) == ("dataTolQij"))
                    return 13;
                if ((v) == ("dataTolX"))
                    return 14;
                if ((v) == ("semidefiniteTolApprox"))
                    return 61;
                // Matching is on the whole string. optimizerMaxTime (53) and optimizerMaxTicks
                // (52) are separate entries, and a prefix such as "optimizerMax" matches neither
                // and gives -1.
                if ((v) == ("optimizerMaxTime"))
                    return 53;
                if ((v) == ("logSimFreqTicks"))
                    return 40;
                if ((v) == ("heartbeatSimFreqTicks"))
                    return 16;
                if ((v) == ("optimizerMaxTicks"))
                    return 52;
                // The lower and upper names are not mirrored in their codes: lowerObjCut gives 41
                // and upperObjCut gives 66, and their FiniteTrh variants give 42 and 67.
                if ((v) == ("lowerObjCut"))
                    return 41;
                if ((v) == ("upperObjCut"))
                    return 66;
                if ((v) == ("upperObjCutFiniteTrh"))
                    return 67;
                if ((v) == ("lowerObjCutFiniteTrh"))
                    return 42;
                if ((v) == ("intpntTolRelGap"))
                    return 37;
                if ((v) == ("intpntTolStepSize"))
                    return 39;
                if ((v) == ("simLuTolRelPiv"))
                    return 62;
                if ((v) == ("intpntTolRelStep"))
                    return 38;
                if ((v) == ("intpntTolPath"))
                    return 34;
                if ((v) == ("intpntTolPfeas"))
                    return 35;
                if ((v) == ("intpntTolDfeas"))
                    return 29;
                if ((v) == ("intpntTolMuRed"))
                    return 32;
                if ((v) == ("intpntTolNearRel"))
                    return 33;
                if ((v) == ("intpntTolInfeas"))
                    return 31;
                // The intpntTol, intpntCoTol and intpntQoTol families differ only by the letters
                // after intpnt, and each gets its own codes: intpntTolRelGap gives 37,
                // intpntCoTolRelGap gives 22 and intpntQoTolRelGap gives 28.
                if ((v) == ("intpntCoTolRelGap"))
                    return 22;
                if ((v) == ("intpntCoTolPfeas"))
                    return 21;
                if ((v) == ("intpntCoTolDfeas"))
                    return 17;
                if ((v) == ("intpntCoTolMuRed"))
                    return 19;
                if ((v) == ("intpntCoTolNearRel"))
                    return 20;
                if ((v) == ("intpntCoTolInfeas"))
                    return 18;
                if ((v) == ("intpntQoTolRelGap"))
                    return 28;
                if ((v) == ("intpntQoTolPfeas"))
                    return 27;
                if ((v) == ("intpntQoTolDfeas"))
                    return 23;
                if ((v) == ("intpntQoTolMuRed"))
                    return 25;
                if ((v) == ("intpntQoTolNearRel"))
                    return 26;
                if ((v) == ("intpntQoTolInfeas"))
                    return 24;
                if ((v) == ("intpntTolPsafe"))
                    return 36;
                if ((v) == ("intpntTolDsafe"))
                    return 30;
                if ((v) == ("mioMaxTime"))
                    return 45;
                if ((v) == ("mioRelGapConst"))
                    return 46;
                if ((v) == ("mioTolRelGap"))
                    return 51;
                if ((v) == ("mioTolAbsGap"))
                    return 47;
                if ((v) == ("mioTolAbsRelaxInt"))
                    return 48;
                if ((v) == ("mioDjcMaxBigm"))
                    return 44;
                if ((v) == ("mioCliqueTableSizeFactor"))
                    return 43;
                if ((v) == ("simPrecisionScalingNormal"))
                    return 64;
                if ((v) == ("simPrecisionScalingExtended"))
                    return 63;
                // These three names have adjacent codes listed in reverse: basisTolX gives 3,
                // basisTolS gives 2 and basisRelTolS gives 1.
                if ((v) == ("basisTolX"))
                    return 3;
                if ((v) == ("basisTolS"))
                    return 2;
                if ((v) == ("basisRelTolS"))
                    return 1;
                // The presolve names map to codes 54 to 59 in an order unrelated to this listing;
                // for example, presolveTolX is checked first and gives 59.
                if ((v) == ("presolveTolX"))
                    return 59;
                if ((v) == ("presolveTolPrimalInfeasPerturbation"))
                    return 56;
                if ((v) == ("presolveTolDualInfeasPerturbation"))
                    return 55;
                if ((v) == ("presolveTolS"))
                    return 58;
                if ((v) == ("presolveTolAbsLindep"))
                    return 54;
                if ((v) == ("presolveTolRelLindep"))
                    return 57;
                if ((v) == ("foldingTolEq"))
                    return 15;
                if ((v) == ("simplexAbsTolPiv"))
                    return 65;
                if ((v) == ("mioTolFeas"))
                    return 49;
                // anaSolInfeasTol is the only name in this table that gives 0. That is still a
                // valid result, distinct from the not-found value, so callers have to test for -1
                // and not for 0.
                if ((v) == ("anaSolInfeasTol"))
                    return 0;
                if ((v) == ("qcqoReformulateRelDropTol"))
                    return 60;
                if ((v) == ("mioTolRelDualBoundImprovement"))
                    return 50;
            }
            // Reached for unknown names and also for null, because null == "literal" is false in
            // C#.
            return -1;
        }

        /// <summary>
        /// A two-entry table: "pts" gives 0, "pton" gives 1, and anything else gives -1.
        /// </summary>
        private static int String_to_feature_value(string v)
        {
            {
                if ((v) == ("pts"))
                    return 0;
                if ((v) == ("pton"))
                    return 1;
            }
            return -1;
        }

        /// <summary>
        /// The largest information table here, scanned from top to bottom like the others. A name
        /// near the end, such as remoteTime (63), is found only after every earlier comparison
        /// fails, and an unknown name pays for all of them before -1.
        /// </summary>
        private static int String_to_dinfitem_value(string v)
        {
            {
                // Codes are not contiguous in listing order:
                // anaProScalarizedConstraintMatrixDensity gives 0, the next name, biTime, gives 7,
                // and biCleanTime, further down, gives 1.
                if ((v) == ("anaProScalarizedConstraintMatrixDensity"))
                    return 0;
                if ((v) == ("biTime"))
                    return 7;
                if ((v) == ("biPrimalTime"))
                    return 6;
                if ((v) == ("biDualTime"))
                    return 2;
                if ((v) == ("biCleanTime"))
                    return 1;
                if ((v) == ("biOptimizer64bitTime"))
                    return 4;
                if ((v) == ("biOptimizer128bitTime"))
                    return 3;
                if ((v) == ("biOptimizerTime"))
                    return 5;
                if ((v) == ("concurrentTime"))
                    return 8;
                // The unfoldBi and undualizeBi names repeat the bi suffixes but map to codes of
                // their own: biTime gives 7, unfoldBiTime gives 130 and undualizeBiTime gives 123.
                // The prefix must be given exactly.
                if ((v) == ("unfoldBiTime"))
                    return 130;
                if ((v) == ("unfoldBiInitializeTime"))
                    return 125;
                if ((v) == ("unfoldBiPrimalTime"))
                    return 129;
                if ((v) == ("unfoldBiDualTime"))
                    return 124;
                if ((v) == ("unfoldBiOptimizer64bitTime"))
                    return 127;
                if ((v) == ("unfoldBiOptimizer128bitTime"))
                    return 126;
                if ((v) == ("unfoldBiOptimizerTime"))
                    return 128;
                if ((v) == ("undualizeBiTime"))
                    return 123;
                if ((v) == ("undualizeBiInitializeTime"))
                    return 118;
                if ((v) == ("undualizeBiPrimalTime"))
                    return 122;
                if ((v) == ("undualizeBiDualTime"))
                    return 117;
                if ((v) == ("undualizeBiOptimizer64bitTime"))
                    return 120;
                if ((v) == ("undualizeBiOptimizer128bitTime"))
                    return 119;
                if ((v) == ("undualizeBiOptimizerTime"))
                    return 121;
                if ((v) == ("intpntTime"))
                    return 21;
                if ((v) == ("intpntOrderTime"))
                    return 17;
                if ((v) == ("intpntSetupTime"))
                    return 20;
                if ((v) == ("intpntPrimalObj"))
                    return 19;
                if ((v) == ("intpntDualObj"))
                    return 14;
                if ((v) == ("intpntPrimalFeas"))
                    return 18;
                if ((v) == ("intpntDualFeas"))
                    return 13;
                if ((v) == ("intpntOptStatus"))
                    return 16;
                if ((v) == ("simTime"))
                    return 68;
                if ((v) == ("simPrimalTime"))
                    return 67;
                if ((v) == ("simDualTime"))
                    return 64;
                if ((v) == ("simObj"))
                    return 66;
                if ((v) == ("simFeas"))
                    return 65;
                if ((v) == ("mioTime"))
                    return 49;
                if ((v) == ("mioRootPresolveTime"))
                    return 45;
                if ((v) == ("mioRootOptimizerTime"))
                    return 44;
                if ((v) == ("mioRootTime"))
                    return 46;
                if ((v) == ("toConicTime"))
                    return 116;
                if ((v) == ("mioConstructSolutionObj"))
                    return 26;
                if ((v) == ("mioInitialFeasibleSolutionObj"))
                    return 32;
                if ((v) == ("mioObjInt"))
                    return 39;
                if ((v) == ("mioObjBound"))
                    return 38;
                if ((v) == ("mioObjRelGap"))
                    return 40;
                if ((v) == ("mioObjAbsGap"))
                    return 37;
                if ((v) == ("mioUserObjCut"))
                    return 50;
                // Each mio...SeparationTime name has a matching ...SelectionTime name with its own
                // code. For example, mioCmirSeparationTime gives 25 and mioCmirSelectionTime gives
                // 24.
                if ((v) == ("mioCmirSeparationTime"))
                    return 25;
                if ((v) == ("mioCliqueSeparationTime"))
                    return 23;
                if ((v) == ("mioKnapsackCoverSeparationTime"))
                    return 34;
                if ((v) == ("mioGmiSeparationTime"))
                    return 29;
                if ((v) == ("mioImpliedBoundSeparationTime"))
                    return 31;
                if ((v) == ("mioLiproSeparationTime"))
                    return 36;
                if ((v) == ("mioRootCutSeparationTime"))
                    return 43;
                if ((v) == ("mioCmirSelectionTime"))
                    return 24;
                if ((v) == ("mioCliqueSelectionTime"))
                    return 22;
                if ((v) == ("mioKnapsackCoverSelectionTime"))
                    return 33;
                if ((v) == ("mioGmiSelectionTime"))
                    return 28;
                if ((v) == ("mioImpliedBoundSelectionTime"))
                    return 30;
                if ((v) == ("mioLiproSelectionTime"))
                    return 35;
                if ((v) == ("mioRootCutSelectionTime"))
                    return 42;
                if ((v) == ("mioProbingTime"))
                    return 41;
                if ((v) == ("mioSymmetryDetectionTime"))
                    return 47;
                // optimizerTime (52) and optimizerTicks (51) are separate entries, and neither
                // overlaps with the mio-prefixed or intpnt-prefixed time names.
                if ((v) == ("optimizerTime"))
                    return 52;
                if ((v) == ("optimizerTicks"))
                    return 51;
                if ((v) == ("presolveTime"))
                    return 55;
                if ((v) == ("mioSymmetryFactor"))
                    return 48;
                if ((v) == ("mioDualBoundAfterPresolve"))
                    return 27;
                if ((v) == ("presolveEliTime"))
                    return 53;
                if ((v) == ("presolveLindepTime"))
                    return 54;
                if ((v) == ("foldingTime"))
                    return 12;
                if ((v) == ("foldingFactor"))
                    return 11;
                if ((v) == ("readDataTime"))
                    return 62;
                if ((v) == ("writeDataTime"))
                    return 131;
                // The solItr, solBas and solItg groups reuse the same suffixes, but each prefix
                // has its own codes: solItrPrimalObj gives 110, solBasPrimalObj gives 80 and
                // solItgPrimalObj gives 86. Some suffixes exist only under one prefix. Pviolitg
                // and Pvioldjc appear only after solItg, so "solItrPviolitg" gives -1.
                if ((v) == ("solItrPrimalObj"))
                    return 110;
                if ((v) == ("solItrPviolcon"))
                    return 113;
                if ((v) == ("solItrPviolvar"))
                    return 115;
                if ((v) == ("solItrPviolbarvar"))
                    return 112;
                if ((v) == ("solItrPviolcones"))
                    return 114;
                if ((v) == ("solItrPviolacc"))
                    return 111;
                if ((v) == ("solItrDualObj"))
                    return 94;
                if ((v) == ("solItrDviolcon"))
                    return 97;
                if ((v) == ("solItrDviolvar"))
                    return 99;
                if ((v) == ("solItrDviolbarvar"))
                    return 96;
                if ((v) == ("solItrDviolcones"))
                    return 98;
                if ((v) == ("solItrDviolacc"))
                    return 95;
                if ((v) == ("solItrNrmXc"))
                    return 107;
                if ((v) == ("solItrNrmXx"))
                    return 108;
                if ((v) == ("solItrNrmBarx"))
                    return 101;
                if ((v) == ("solItrNrmY"))
                    return 109;
                if ((v) == ("solItrNrmSlc"))
                    return 102;
                if ((v) == ("solItrNrmSuc"))
                    return 105;
                if ((v) == ("solItrNrmSlx"))
                    return 103;
                if ((v) == ("solItrNrmSux"))
                    return 106;
                if ((v) == ("solItrNrmSnx"))
                    return 104;
                if ((v) == ("solItrNrmBars"))
                    return 100;
                // The solBas group has fewer entries than solItr: no Pviolbarvar, Pviolcones,
                // Pviolacc or Nrm entries for Snx and Bars appear after solBas, so those
                // combinations give -1.
                if ((v) == ("solBasPrimalObj"))
                    return 80;
                if ((v) == ("solBasPviolcon"))
                    return 81;
                if ((v) == ("solBasPviolvar"))
                    return 82;
                if ((v) == ("solBasDualObj"))
                    return 69;
                if ((v) == ("solBasDviolcon"))
                    return 70;
                if ((v) == ("solBasDviolvar"))
                    return 71;
                if ((v) == ("solBasNrmXc"))
                    return 77;
                if ((v) == ("solBasNrmXx"))
                    return 78;
                if ((v) == ("solBasNrmBarx"))
                    return 72;
                if ((v) == ("solBasNrmY"))
                    return 79;
                if ((v) == ("solBasNrmSlc"))
                    return 73;
                if ((v) == ("solBasNrmSuc"))
                    return 75;
                if ((v) == ("solBasNrmSlx"))
                    return 74;
                if ((v) == ("solBasNrmSux"))
                    return 76;
                if ((v) == ("solItgPrimalObj"))
                    return 86;
                if ((v) == ("solItgPviolcon"))
                    return 89;
                if ((v) == ("solItgPviolvar"))
                    return 93;
                if ((v) == ("solItgPviolbarvar"))
                    return 88;
                if ((v) == ("solItgPviolcones"))
                    return 90;
                if ((v) == ("solItgPviolacc"))
                    return 87;
                if ((v) == ("solItgPviolitg"))
                    return 92;
                if ((v) == ("solItgPvioldjc"))
                    return 91;
                if ((v) == ("solItgNrmXc"))
                    return 84;
                if ((v) == ("solItgNrmXx"))
                    return 85;
                if ((v) == ("solItgNrmBarx"))
                    return 83;
                if ((v) == ("presolveTotalPrimalPerturbation"))
                    return 56;
                if ((v) == ("intpntFactorNumFlops"))
                    return 15;
                if ((v) == ("qcqoReformulateTime"))
                    return 59;
                if ((v) == ("qcqoReformulateMaxPerturbation"))
                    return 58;
                if ((v) == ("qcqoReformulateWorstCholeskyDiagScaling"))
                    return 61;
                if ((v) == ("qcqoReformulateWorstCholeskyColumnScaling"))
                    return 60;
                if ((v) == ("fixingMaxPerturbation"))
                    return 9;
                if ((v) == ("fixingTotalPerturbation"))
                    return 10;
                if ((v) == ("primalRepairPenaltyObj"))
                    return 57;
                if ((v) == ("remoteTime"))
                    return 63;
            }
            // Gives -1 for any name outside the table, including null and names that differ only
            // in case.
            return -1;
        }

        /// <summary>
        /// "extension" gives 0 here and also in String_to_dataformat_value, but "task" gives 2 here
        /// and 5 there. A name's code depends on which table is consulted.
        /// </summary>
        private static int String_to_solformat_value(string v)
        {
            {
                if ((v) == ("extension"))
                    return 0;
                // A one-letter key: only the exact string "b" matches, so "B" gives -1.
                if ((v) == ("b"))
                    return 1;
                if ((v) == ("task"))
                    return 2;
                if ((v) == ("jsonTask"))
                    return 3;
            }
            return -1;
        }

        /// <summary>
        /// Codes run from 0 to 8 in listing order. For example, "ptf" is the seventh test and gives
        /// 6, and "jsonTask" gives 8 here but 3 in String_to_solformat_value.
        /// </summary>
        private static int String_to_dataformat_value(string v)
        {
            {
                if ((v) == ("extension"))
                    return 0;
                if ((v) == ("mps"))
                    return 1;
                if ((v) == ("lp"))
                    return 2;
                if ((v) == ("op"))
                    return 3;
                if ((v) == ("freeMps"))
                    return 4;
                if ((v) == ("task"))
                    return 5;
                if ((v) == ("ptf"))
                    return 6;
                if ((v) == ("cb"))
                    return 7;
                if ((v) == ("jsonTask"))
                    return 8;
            }
            return -1;
        }

        /// <summary>
        /// Only "sparse" is recognised and gives 0; every other input, null included, gives -1.
        /// </summary>
        private static int String_to_symmattype_value(string v)
        {
            {
                if ((v) == ("sparse"))
                    return 0;
            }
            return -1;
        }

        /// <summary>
        /// "mps" and "lp" give 1 and 2 here, the same codes they get in String_to_dataformat_value,
        /// while "gen" takes the 0 that the other table gives to "extension".
        /// </summary>
        private static int String_to_nametype_value(string v)
        {
            {
                if ((v) == ("gen"))
                    return 0;
                if ((v) == ("mps"))
                    return 1;
                if ((v) == ("lp"))
                    return 2;
            }
            return -1;
        }

        /// <summary>
        /// Thirteen names mapped to 0 through 12 in listing order. For example, "svecPsdCone", the
        /// last test, gives 12.
        /// </summary>
        private static int String_to_domaintype_value(string v)
        {
            {
                if ((v) == ("r"))
                    return 0;
                if ((v) == ("rzero"))
                    return 1;
                if ((v) == ("rplus"))
                    return 2;
                if ((v) == ("rminus"))
                    return 3;
                // Only the full names are accepted: "quadraticCone" gives 4 here. The short "quad"
                // is recognised only by String_to_conetype_value, where it gives 0, so passing
                // "quad" here gives -1.
                if ((v) == ("quadraticCone"))
                    return 4;
                if ((v) == ("rquadraticCone"))
                    return 5;
                if ((v) == ("primalExpCone"))
                    return 6;
                if ((v) == ("dualExpCone"))
                    return 7;
                if ((v) == ("primalPowerCone"))
                    return 8;
                if ((v) == ("dualPowerCone"))
                    return 9;
                if ((v) == ("primalGeoMeanCone"))
                    return 10;
                if ((v) == ("dualGeoMeanCone"))
                    return 11;
                if ((v) == ("svecPsdCone"))
                    return 12;
            }
            return -1;
        }

        /// <summary>
        /// Short names with codes 0 to 6 in listing order. "zero" is the last test and gives 6,
        /// which shows the code is not read from the name.
        /// </summary>
        private static int String_to_conetype_value(string v)
        {
            {
                if ((v) == ("quad"))
                    return 0;
                if ((v) == ("rquad"))
                    return 1;
                if ((v) == ("pexp"))
                    return 2;
                if ((v) == ("dexp"))
                    return 3;
                if ((v) == ("ppow"))
                    return 4;
                if ((v) == ("dpow"))
                    return 5;
                if ((v) == ("zero"))
                    return 6;
            }
            return -1;
        }

        /// <summary>
        /// "none" gives 0 and "free" gives 1. "free" converts differently elsewhere: 1 in
        /// String_to_simhotstart_value and String_to_simdegen_value, but 2 in
        /// String_to_simdupvec_value and String_to_simreform_value.
        /// </summary>
        private static int String_to_compresstype_value(string v)
        {
            {
                if ((v) == ("none"))
                    return 0;
                if ((v) == ("free"))
                    return 1;
                if ((v) == ("gzip"))
                    return 2;
                if ((v) == ("zstd"))
                    return 3;
            }
            return -1;
        }

        /// <summary>
        /// Event names map to scattered codes: beginOptimizer gives 22 and endOptimizer gives 78,
        /// so a begin code cannot be turned into its end code by arithmetic. As in the other
        /// tables, matching is exact and case-sensitive, and an unknown name gives -1 only after
        /// every comparison fails.
        /// </summary>
        private static int String_to_callbackcode_value(string v)
        {
            {
                // The tests are grouped by name rather than by code, so a name's position in this
                // list says nothing about the code it returns.
                if ((v) == ("beginRootCutgen"))
                    return 34;
                if ((v) == ("imRootCutgen"))
                    return 124;
                if ((v) == ("endRootCutgen"))
                    return 91;
                if ((v) == ("beginSolveRootRelax"))
                    return 36;
                if ((v) == ("endSolveRootRelax"))
                    return 94;
                if ((v) == ("beginOptimizer"))
                    return 22;
                if ((v) == ("endOptimizer"))
                    return 78;
                if ((v) == ("beginDualizer"))
                    return 13;
                if ((v) == ("endDualizer"))
                    return 69;
                if ((v) == ("beginUndualizing"))
                    return 44;
                if ((v) == ("endUndualizing"))
                    return 102;
                if ((v) == ("beginFolding"))
                    return 14;
                if ((v) == ("endFolding"))
                    return 70;
                if ((v) == ("beginUnfolding"))
                    return 51;
                if ((v) == ("endUnfolding"))
                    return 109;
                if ((v) == ("beginUnfoldBi"))
                    return 45;
                if ((v) == ("beginUnfoldBiInitialize"))
                    return 47;
                if ((v) == ("endUnfoldBiInitialize"))
                    return 105;
                if ((v) == ("beginUnfoldBiPrimal"))
                    return 50;
                if ((v) == ("unfoldBiPrimal"))
                    return 145;
                if ((v) == ("endUnfoldBiPrimal"))
                    return 108;
                if ((v) == ("beginUnfoldBiDual"))
                    return 46;
                if ((v) == ("unfoldBiDual"))
                    return 143;
                if ((v) == ("endUnfoldBiDual"))
                    return 104;
                if ((v) == ("beginUnfoldBiOptimizer"))
                    return 48;
                if ((v) == ("endUnfoldBiOptimizer"))
                    return 106;
                if ((v) == ("beginUnfoldBiOptimizerPrimalDualSimplex"))
                    return 49;
                if ((v) == ("unfoldBiOptimizerPrimalDualSimplex"))
                    return 144;
                if ((v) == ("endUnfoldBiOptimizerPrimalDualSimplex"))
                    return 107;
                if ((v) == ("endUnfoldBi"))
                    return 103;
                if ((v) == ("beginUndualizeBi"))
                    return 38;
                if ((v) == ("beginUndualizeBiInitialize"))
                    return 40;
                if ((v) == ("endUndualizeBiInitialize"))
                    return 98;
                if ((v) == ("beginUndualizeBiPrimal"))
                    return 43;
                if ((v) == ("undualizeBiPrimal"))
                    return 142;
                if ((v) == ("endUndualizeBiPrimal"))
                    return 101;
                if ((v) == ("beginUndualizeBiDual"))
                    return 39;
                if ((v) == ("undualizeBiDual"))
                    return 140;
                if ((v) == ("endUndualizeBiDual"))
                    return 97;
                if ((v) == ("beginUndualizeBiOptimizer"))
                    return 41;
                if ((v) == ("beginUndualizeBiOptimizerPrimalDualSimplex"))
                    return 42;
                if ((v) == ("undualizeBiOptimizerPrimalDualSimplex"))
                    return 141;
                if ((v) == ("endUndualizeBiOpimizerPrimalDualSimplex"))
                    return 99;
                if ((v) == ("endUndualizeBiOptimizer"))
                    return 100;
                if ((v) == ("endUndualizeBi"))
                    return 96;
                // The presolve entries are not contiguous: beginPresolve gives 24, updatePresolve
                // gives 151 and endPresolve gives 80.
                if ((v) == ("beginPresolve"))
                    return 24;
                if ((v) == ("updatePresolve"))
                    return 151;
                if ((v) == ("beginPresolveEliminator"))
                    return 25;
                if ((v) == ("endPresolveEliminator"))
                    return 81;
                if ((v) == ("beginPresolveLinearDependencies"))
                    return 26;
                if ((v) == ("endPresolveLinearDependencies"))
                    return 82;
                if ((v) == ("endPresolve"))
                    return 80;
                if ((v) == ("beginIntpnt"))
                    return 17;
                if ((v) == ("beginIntpntSetup"))
                    return 18;
                if ((v) == ("endIntpntSetup"))
                    return 74;
                if ((v) == ("intpnt"))
                    return 126;
                if ((v) == ("endIntpnt"))
                    return 73;
                if ((v) == ("beginConic"))
                    return 8;
                if ((v) == ("conic"))
                    return 54;
                if ((v) == ("endConic"))
                    return 64;
                if ((v) == ("primalSimplex"))
                    return 133;
                if ((v) == ("dualSimplex"))
                    return 56;
                // beginBi gives 0, the only 0 in this table. It is a valid event code, so only -1
                // means not found.
                if ((v) == ("beginBi"))
                    return 0;
                if ((v) == ("endBi"))
                    return 57;
                if ((v) == ("beginBiInitialize"))
                    return 2;
                if ((v) == ("endBiInitialize"))
                    return 59;
                if ((v) == ("beginBiPrimal"))
                    return 5;
                if ((v) == ("updateBiPrimal"))
                    return 147;
                if ((v) == ("endBiPrimal"))
                    return 62;
                if ((v) == ("beginBiDual"))
                    return 1;
                if ((v) == ("updateBiDual"))
                    return 146;
                if ((v) == ("endBiDual"))
                    return 58;
                if ((v) == ("beginBiOptimizer"))
                    return 3;
                if ((v) == ("endBiOptimizer"))
                    return 60;
                if ((v) == ("beginBiOptimizerPrimalDualSimplex"))
                    return 4;
                if ((v) == ("biOptimizerPrimalDualSimplex"))
                    return 53;
                if ((v) == ("endBiOptimizerPrimalDualSimplex"))
                    return 61;
                if ((v) == ("beginBiPrimalSimplex"))
                    return 6;
                if ((v) == ("updateBiPrimalSimplex"))
                    return 148;
                // The word order inside these keys varies: beginBiPrimalSimplex is listed next to
                // endPrimalSimplexBi and beginDualSimplexBi. Each key only matches exactly as
                // written here.
                if ((v) == ("endPrimalSimplexBi"))
                    return 88;
                if ((v) == ("beginDualSimplexBi"))
                    return 12;
                if ((v) == ("updateDualSimplexBi"))
                    return 150;
                if ((v) == ("endDualSimplexBi"))
                    return 68;
                if ((v) == ("endSimplexBi"))
                    return 93;
                // The mio events follow the same scattering: beginMio gives 21, imMio gives 117,
                // newIntMio gives 129 and endMio gives 77.
                if ((v) == ("beginMio"))
                    return 21;
                if ((v) == ("imMio"))
                    return 117;
                if ((v) == ("newIntMio"))
                    return 129;
                if ((v) == ("endMio"))
                    return 77;
                if ((v) == ("restartMio"))
                    return 137;
                if ((v) == ("decompMio"))
                    return 55;
                if ((v) == ("beginSimplex"))
                    return 35;
                if ((v) == ("iteratingSimplex"))
                    return 127;
                if ((v) == ("precisionSimplex"))
                    return 131;
                if ((v) == ("simplex"))
                    return 138;
                if ((v) == ("beginDualSimplex"))
                    return 11;
                if ((v) == ("imDualSimplex"))
                    return 114;
                if ((v) == ("updateDualSimplex"))
                    return 149;
                if ((v) == ("endDualSimplex"))
                    return 67;
                if ((v) == ("beginPrimalSimplex"))
                    return 31;
                if ((v) == ("imPrimalSimplex"))
                    return 122;
                if ((v) == ("updatePrimalSimplex"))
                    return 152;
                if ((v) == ("endPrimalSimplex"))
                    return 87;
                if ((v) == ("endSimplex"))
                    return 92;
                if ((v) == ("beginPrimalDualSimplex"))
                    return 27;
                if ((v) == ("primalDualSimplex"))
                    return 132;
                if ((v) == ("endPrimalDualSimplex"))
                    return 83;
                if ((v) == ("beginConcurrent"))
                    return 7;
                if ((v) == ("endConcurrent"))
                    return 63;
                if ((v) == ("beginInfeasAna"))
                    return 16;
                if ((v) == ("endInfeasAna"))
                    return 72;
                if ((v) == ("imPrimalSensivity"))
                    return 121;
                if ((v) == ("imDualSensivity"))
                    return 113;
                if ((v) == ("imMioIntpnt"))
                    return 119;
                if ((v) == ("imMioPrimalSimplex"))
                    return 120;
                if ((v) == ("imMioDualSimplex"))
                    return 118;
                if ((v) == ("beginPrimalSetupBi"))
                    return 30;
                if ((v) == ("endPrimalSetupBi"))
                    return 86;
                if ((v) == ("beginDualSetupBi"))
                    return 10;
                if ((v) == ("endDualSetupBi"))
                    return 66;
                if ((v) == ("beginPrimalSensitivity"))
                    return 29;
                if ((v) == ("endPrimalSensitivity"))
                    return 85;
                if ((v) == ("beginDualSensitivity"))
                    return 9;
                if ((v) == ("endDualSensitivity"))
                    return 65;
                // The three license-wait names give 19, 75 and 115, and each is looked up
                // independently.
                if ((v) == ("beginLicenseWait"))
                    return 19;
                if ((v) == ("endLicenseWait"))
                    return 75;
                if ((v) == ("imLicenseWait"))
                    return 115;
                if ((v) == ("beginQcqoReformulate"))
                    return 32;
                if ((v) == ("qoReformulate"))
                    return 134;
                if ((v) == ("endQcqoReformulate"))
                    return 89;
                if ((v) == ("beginToConic"))
                    return 37;
                if ((v) == ("endToConic"))
                    return 95;
                if ((v) == ("beginPrimalRepair"))
                    return 28;
                if ((v) == ("endPrimalRepair"))
                    return 84;
                // The read and write events: beginRead gives 33, imRead gives 123, endRead gives
                // 90, beginWrite gives 52 and endWrite gives 110.
                if ((v) == ("beginRead"))
                    return 33;
                if ((v) == ("imRead"))
                    return 123;
                if ((v) == ("endRead"))
                    return 90;
                if ((v) == ("beginWrite"))
                    return 52;
                if ((v) == ("endWrite"))
                    return 110;
                if ((v) == ("readOpfSection"))
                    return 136;
                if ((v) == ("imLu"))
                    return 116;
                if ((v) == ("beginOrder"))
                    return 23;
                if ((v) == ("order"))
                    return 130;
                if ((v) == ("endOrder"))
                    return 79;
                if ((v) == ("beginGpOrder"))
                    return 15;
                if ((v) == ("gpOrder"))
                    return 111;
                if ((v) == ("endGpOrder"))
                    return 71;
                if ((v) == ("beginLocalOrder"))
                    return 20;
                if ((v) == ("localOrder"))
                    return 128;
                if ((v) == ("endLocalOrder"))
                    return 76;
                if ((v) == ("imSimplex"))
                    return 125;
                if ((v) == ("readOpf"))
                    return 135;
                if ((v) == ("writeOpf"))
                    return 153;
                if ((v) == ("solvingRemote"))
                    return 139;
                // heartbeat is the last test and gives 112. A miss on any name runs through every
                // test above before reaching -1.
                if ((v) == ("heartbeat"))
                    return 112;
            }
            return -1;
        }

        /// <summary>
        /// Four names with codes 0 to 3 in listing order, so "primalDual" gives 3.
        /// </summary>
        private static int String_to_intpnthotstart_value(string v)
        {
            {
                if ((v) == ("none"))
                    return 0;
                if ((v) == ("primal"))
                    return 1;
                if ((v) == ("dual"))
                    return 2;
                if ((v) == ("primalDual"))
                    return 3;
            }
            return -1;
        }

        /// <summary>
        /// "statusKeys" gives 2. "none" and "free" give 0 and 1 here, as in
        /// String_to_compresstype_value, but the two tables are looked up separately.
        /// </summary>
        private static int String_to_simhotstart_value(string v)
        {
            {
                if ((v) == ("none"))
                    return 0;
                if ((v) == ("free"))
                    return 1;
                if ((v) == ("statusKeys"))
                    return 2;
            }
            return -1;
        }

        /// <summary>
        /// "on" is checked before "off", yet "on" gives 1 and "off" gives 0, so the code is not the
        /// check position. "free" gives 2.
        /// </summary>
        private static int String_to_simdupvec_value(string v)
        {
            {
                if ((v) == ("on"))
                    return 1;
                if ((v) == ("off"))
                    return 0;
                if ((v) == ("free"))
                    return 2;
            }
            return -1;
        }

        /// <summary>
        /// Uses the same on, off and free codes as String_to_simdupvec_value, and adds
        /// "aggressive", which gives 3. In String_to_simdegen_value, "aggressive" gives 2.
        /// </summary>
        private static int String_to_simreform_value(string v)
        {
            {
                if ((v) == ("on"))
                    return 1;
                if ((v) == ("off"))
                    return 0;
                if ((v) == ("free"))
                    return 2;
                if ((v) == ("aggressive"))
                    return 3;
            }
            return -1;
        }

        /// <summary>
        /// "lo" gives 0 and "up" gives 1 here, in String_to_mark_value and in
        /// String_to_boundkey_value alike, so these two names convert the same way in all three
        /// tables.
        /// </summary>
        private static int String_to_uplo_value(string v)
        {
            {
                if ((v) == ("lo"))
                    return 0;
                if ((v) == ("up"))
                    return 1;
            }
            return -1;
        }

        /// <summary>
        /// Only the exact words "no" (0) and "yes" (1) match; "true", "false" and "Yes" give -1.
        /// </summary>
        private static int String_to_transpose_value(string v)
        {
            {
                if ((v) == ("no"))
                    return 0;
                if ((v) == ("yes"))
                    return 1;
            }
            return -1;
        }

        /// <summary>
        /// Codes 0 to 4 in listing order: none 0, free 1, aggressive 2, moderate 3, minimum 4.
        /// </summary>
        private static int String_to_simdegen_value(string v)
        {
            {
                if ((v) == ("none"))
                    return 0;
                if ((v) == ("free"))
                    return 1;
                if ((v) == ("aggressive"))
                    return 2;
                if ((v) == ("moderate"))
                    return 3;
                if ((v) == ("minimum"))
                    return 4;
            }
            return -1;
        }

        /// <summary>
        /// "normal" gives 0 and "extended" gives 1; any other input gives -1.
        /// </summary>
        private static int String_to_simprecision_value(string v)
        {
            {
                if ((v) == ("normal"))
                    return 0;
                if ((v) == ("extended"))
                    return 1;
            }
            return -1;
        }

        /// <summary>
        /// Returns the same codes as String_to_uplo_value for the same two names.
        /// </summary>
        private static int String_to_mark_value(string v)
        {
            {
                if ((v) == ("lo"))
                    return 0;
                if ((v) == ("up"))
                    return 1;
            }
            return -1;
        }

        /// <summary>
        /// Two-letter keys mapped to 0 to 4 in listing order. For example, "fx" gives 2, and "ra",
        /// the fifth test, gives 4.
        /// </summary>
        private static int String_to_boundkey_value(string v)
        {
            {
                if ((v) == ("lo"))
                    return 0;
                if ((v) == ("up"))
                    return 1;
                if ((v) == ("fx"))
                    return 2;
                if ((v) == ("fr"))
                    return 3;
                if ((v) == ("ra"))
                    return 4;
            }
            return -1;
        }

        /// <summary>
        /// The camel-cased keys must be passed with that exact casing: never 0, always 1, noError
        /// 2, ifFeasible 3. "noerror" gives -1.
        /// </summary>
        private static int String_to_basindtype_value(string v)
        {
            {
                if ((v) == ("never"))
                    return 0;
                if ((v) == ("always"))
                    return 1;
                if ((v) == ("noError"))
                    return 2;
                if ((v) == ("ifFeasible"))
                    return 3;
            }
            return -1;
        }

        /// <summary>
        /// Three-letter keys: "eng" gives 0 and "dan" gives 1; any other input, null included,
        /// gives -1.
        /// </summary>
        private static int String_to_language_value(string v)
        {
            {
                if ((v) == ("eng"))
                    return 0;
                if ((v) == ("dan"))
                    return 1;
            }
            return -1;
        }
    }
}
