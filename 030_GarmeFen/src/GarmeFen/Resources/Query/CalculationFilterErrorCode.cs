/*
 * Codes that name why a calculation was rejected for filtering or drillthrough, covering cube
 * calculated members and named sets, dimensionality conflicts, unsupported functions and
 * unresolved context.
 */
namespace GarmeFen.Resources.Query
{
    public enum CalculationFilterErrorCode
    {
        /// <summary>
        /// None is value zero, so an unset code reads as no error.
        /// </summary>
        None,
        CubeCalculatedMember,
        CubeNamedSet,
        StaticAndNonStatic,
        FilterSetListPartialDimensionalityConflict,
        FilterFormulaContainerPartialDimensionalityConflict,
        UsesCurrentMemberFunction,
        NonAdditionOperator,
        SetTranslationOfAllTuplesInAFormulaMustBeEqual,
        SetTranslationResultsInDimensionalityConflict,
        NumericFunctionDoesNotSupportDrillthrough,
        SetOrMemberFunctionDoesNotSupportDrillthrough,
        OverrideCalculationOrder,
        MultipleContextMembersFound,
        UnableToDetermineContext,
        CalculatedMemberExistsInALimitingSetFunction,
        TupledCalculation,
        ExpectedContextIsNotSingleMember,
        ExpectedContextIsCalculation,
    }
}
