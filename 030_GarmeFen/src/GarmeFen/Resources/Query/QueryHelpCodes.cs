/*
 * Maps calculation filter error codes to help-code strings. Each string constant is its own member
 * name with an "E_" prefix. ForCalculationFilterError turns a CalculationFilterErrorCode into the
 * matching constant with a switch of one case per enum member.
 */
using System;

namespace GarmeFen.Resources.Query
{
    /// <summary>
    /// Static holder, so the constants and the lookup are reached through the type name only.
    /// </summary>
    static class QueryHelpCodes
    {

        /// <summary>
        /// Every value follows one pattern, "E_" plus the constant's name: CubeNamedSet is
        /// "E_CubeNamedSet". A new code should keep that pattern so the lookup strings stay
        /// predictable.
        /// </summary>
        public const string CubeCalculatedMember = "E_CubeCalculatedMember";
        public const string CubeNamedSet = "E_CubeNamedSet";
        public const string StaticAndNonStatic = "E_StaticAndNonStatic";
        public const string FilterSetListPartialDimensionalityConflict = "E_FilterSetListPartialDimensionalityConflict";
        public const string FilterFormulaContainerPartialDimensionalityConflict = "E_FilterFormulaContainerPartialDimensionalityConflict";
        public const string UsesCurrentMemberFunction = "E_UsesCurrentMemberFunction";
        public const string NonAdditionOperator = "E_NonAdditionOperator";
        public const string SetTranslationOfAllTuplesInAFormulaMustBeEqual = "E_SetTranslationOfAllTuplesInAFormulaMustBeEqual";
        public const string SetTranslationResultsInDimensionalityConflict = "E_SetTranslationResultsInDimensionalityConflict";
        public const string NumericFunctionDoesNotSupportDrillthrough = "E_NumericFunctionDoesNotSupportDrillthrough";
        public const string SetOrMemberFunctionDoesNotSupportDrillthrough = "E_SetOrMemberFunctionDoesNotSupportDrillthrough";
        public const string OverrideCalculationOrder = "E_OverrideCalculationOrder";
        public const string MultipleContextMembersFound = "E_MultipleContextMembersFound";
        public const string UnableToDetermineContext = "E_UnableToDetermineContext";
        public const string CalculatedMemberExistsInALimitingSetFunction = "E_CalculatedMemberExistsInALimitingSetFunction";
        public const string TupledCalculation = "E_TupledCalculation";
        public const string ExpectedContextIsNotSingleMember = "E_ExpectedContextIsNotSingleMember";
        public const string ExpectedContextIsCalculation = "E_ExpectedContextIsCalculation";
        /// <summary>
        /// No case in ForCalculationFilterError returns this constant, so callers get it only by
        /// naming the constant directly.
        /// </summary>
        public const string NoCurrentPeriodMember = "E_NoCurrentPeriodMember";
        /// <summary>
        /// Returns the constant named like the enum member it receives. For example,
        /// CalculationFilterErrorCode.TupledCalculation comes back as "E_TupledCalculation". Adding
        /// a member to CalculationFilterErrorCode needs a new constant and a new case here, or that
        /// member falls through to the exception below.
        /// </summary>
        public static string ForCalculationFilterError(CalculationFilterErrorCode error)
        {
            switch (error)
            {
                case CalculationFilterErrorCode.CubeCalculatedMember: return CubeCalculatedMember;
                case CalculationFilterErrorCode.CubeNamedSet: return CubeNamedSet;
                case CalculationFilterErrorCode.StaticAndNonStatic: return StaticAndNonStatic;
                case CalculationFilterErrorCode.FilterSetListPartialDimensionalityConflict: return FilterSetListPartialDimensionalityConflict;
                case CalculationFilterErrorCode.FilterFormulaContainerPartialDimensionalityConflict: return FilterFormulaContainerPartialDimensionalityConflict;
                case CalculationFilterErrorCode.UsesCurrentMemberFunction: return UsesCurrentMemberFunction;
                case CalculationFilterErrorCode.NonAdditionOperator: return NonAdditionOperator;
                case CalculationFilterErrorCode.SetTranslationOfAllTuplesInAFormulaMustBeEqual: return SetTranslationOfAllTuplesInAFormulaMustBeEqual;
                case CalculationFilterErrorCode.SetTranslationResultsInDimensionalityConflict: return SetTranslationResultsInDimensionalityConflict;
                case CalculationFilterErrorCode.NumericFunctionDoesNotSupportDrillthrough: return NumericFunctionDoesNotSupportDrillthrough;
                case CalculationFilterErrorCode.SetOrMemberFunctionDoesNotSupportDrillthrough: return SetOrMemberFunctionDoesNotSupportDrillthrough;
                case CalculationFilterErrorCode.OverrideCalculationOrder: return OverrideCalculationOrder;
                case CalculationFilterErrorCode.MultipleContextMembersFound: return MultipleContextMembersFound;
                case CalculationFilterErrorCode.UnableToDetermineContext: return UnableToDetermineContext;
                case CalculationFilterErrorCode.CalculatedMemberExistsInALimitingSetFunction: return CalculatedMemberExistsInALimitingSetFunction;
                case CalculationFilterErrorCode.TupledCalculation: return TupledCalculation;
                case CalculationFilterErrorCode.ExpectedContextIsNotSingleMember: return ExpectedContextIsNotSingleMember;
                case CalculationFilterErrorCode.ExpectedContextIsCalculation: return ExpectedContextIsCalculation;
                // Any value with no case lands here, including an integer cast to the enum outside
                // its defined members. The exception carries the parameter name "error" and the
                // offending value, so the caller sees which code had no mapping.
                default: throw new ArgumentOutOfRangeException("error", error, "Unknown error code");
            }
        }

    }
}
