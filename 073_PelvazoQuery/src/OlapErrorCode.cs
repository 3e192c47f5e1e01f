/*
 * Lists error codes for OLAP query work. No member has an explicit value, so each takes its
 * position counting from None as 0, and inserting or reordering members changes the number of
 * every later one.
 */
namespace Pelvazo.Query
{
    public enum OlapErrorCode
    {
        /// <summary>
        /// None is 0, the default value of an unset OlapErrorCode.
        /// </summary>
        None,
        ResourceReferenceNotFound,
        QueryPartReferenceNotFound,
        ContextRequiredForTemplateFunction,
        QueryDiagnosticsTimeout,
        ExpressionTemplateCallsAFunctionThatDoesNotExist,
        ExpressionTemplateContainsMalformedMdx,
        ExpressionTemplateReturnsWrongQueryPartType,
        ExpressionTemplateHasUnpopulatedRequiredField,
        FormulaIsMalformed,
        MultipleMeasuresInFilter,
        ExpectedError,
        CubeSchemaDoesNotContainQueryPart,
        HierarchyConflictWithOppositeAxis,
        MemberDoesNotExist,
        MemberDoesNotExistWithinExpansion,
        CannotCombineMemberAndCalculatedMemberInFilterSet,
        ContextDateDoesNotExistInCube,
        AS2008R2ContextBug,
        /// <summary>
        /// Counting from None as 0, XmlaResultTimeout is 19, which makes MissingField 20.
        /// </summary>
        XmlaResultTimeout,
        // Read by 030's MDX generators and query code; appended so earlier values keep their numbers.
        MissingField,
        GroupDoesNotExist,
        Extendable,
        FieldIdNotFound,
        CubeQueryTimeout,
        AxisDimensionalityClash,
        MustUseAxisForOpposite,
        MultipleHierarchiesUsed,
        ExpressionTemplateNotExecutable,
        ResourceNotFound,
        QueryPartParityFailure,
        UnclassifiedCellError,
        /// <summary>
        /// QueryTimeout is 32, so HierarchyConflict, the last member, is 33.
        /// </summary>
        QueryTimeout,
        // Read by 028's set-list drop handler; appended.
        HierarchyConflict
    }
}
