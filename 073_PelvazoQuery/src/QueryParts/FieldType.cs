using Pelvazo.Localization;
using Pelvazo.Query.QueryParts.ExpressionTemplates;

namespace Pelvazo.Query.QueryParts
{
    [LocalizableEnum(typeof(ExpressionTemplateText))]
    public enum FieldType
    {
        None,
        Dimension,
        Hierarchy,
        Level,
        Measure,
        DimensionAttribute,
        MeasureGroup,
        MemberProperty,
        Member,
        CalculatedMemberParent,
        SetList,
        Tuple,
        Boolean,
        Numeric,
        GeneratedNumeric,
        UserInput,
        GeneratedUserInput,
        CheckBox,
        DropDown,
        RadioButton,
        ReferenceMember,
        ReferenceSet,
        ReferencePin,
        ReferenceSetComponent,
        Calculation,
        CalculationSetList,
        Color,
        MdxExpression,
        DrillthroughOverrideSetList,
        // Field kinds the templates' code reads that this list lacked; added after the others so
        // the earlier values keep their numbers.
        QueryMeasureSelector,
        SingleDirectionalGeneratedSet,
        GeneratedSet,
        SingleDirectionalGeneratedUserInput,
        CalculatedMember,
        MultipleMeasureGroups,
        SingleMeasureGroup,
        HrtCollection,
        GeneratedMemberPicker,
        TimePeriod,
        // Read by 030's MDX generators and query code (another version's field kinds); appended.
        NumericList,
        NumericWildcard,
        NumericDimensionalityWildcard,
        SetOfHierarchies,
        HideInUi,
        SetLarge,
        FloatReference,
        MemberWithContext,
        MemberLargeWithContext,
        Set,
        Formula,
        MeasureOrHierarchy,
        Attribute,
        MemberTemplateOrMember,
        MemberTemplate,
        NumericExpression,
        Expression,
        // Read by 028's FunctionExtensions (icons and generated fields of the function templates).
        FormulaSetList,
        ListGenerator,
        MemberList,
        TupleGenerator,
        MemberSelect
    }
}
