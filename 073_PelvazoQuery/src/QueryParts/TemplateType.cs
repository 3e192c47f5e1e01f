using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts.ExpressionTemplates;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Pelvazo.Localization;

namespace Pelvazo.Query.QueryParts
{
    [LocalizableEnum(typeof(ExpressionTemplateText))]
    public enum TemplateType
    {
        None,
        String,
        Boolean,
        Numeric,
        Member,
        Tuple,
        Set,
        CalculationSet,
        Summary,
        Column,
        Operator,
        KpiPin,
        Calculation,
        // Read by 028's FunctionExtensions (the templates' icons).
        FormulaSet,
        CalculatedMember,
        BooleanOperator,
        // Read by 030's PositioningHelper (the axis-order templates); appended.
        Order,
        // Read by 028's ExpressionTemplateSummaryBuilder (a WITH-clause template shows no type row); appended.
        WithClause,
        // Read by 030's PlaceholderExpressionTemplateFilter (an insert-function placeholder for a value also takes
        // logical templates); appended.
        Logical,
        // Read by 028's Web Forms template editor and applicators; appended.
        Function,
        Array,
        FixedArray,
        FixedRangeArray,
        DrillableArray,
        AttributeOutTemplate,
        SingleTemplate,
        SlicerTemplate
    }
}
