namespace GarmeFen.Resources.Query.ExpressionTemplates
{
    using System.Collections.Generic;
    using System.Linq;
    using GarmeFen.Core.Persistence.SearchFilters;
    using GarmeFen.Core.Resources;
    using Pelvazo.Query.QueryParts;

    /// <summary>
    /// Base of the filters that pick <see cref="ExpressionTemplate"/> resources for a placeholder of a query: an XQuery
    /// over the template's search properties (the ExpressionTemplateProperties node its GenerateSearchMetadata writes),
    /// all the filter statements of <see cref="XQueryFilters"/> holding at once. Written from its callers
    /// (<see cref="PlaceholderExpressionTemplateFilter"/>, <see cref="NonReferenceTemplatesFilter"/>,
    /// <see cref="ReferenceTemplateToggleGroupFilter"/> and <see cref="QueryPartExpressionTemplateFilter"/>).
    /// </summary>
    public abstract class ExpressionTemplateFilter : SearchFilterBase
    {
        /// <summary>
        /// The search metadata node holding a template's search properties.
        /// </summary>
        public static readonly string SearchMetadataPropertiesNode = $"/r:{Resource.SearchMetadataRoot}/{ExpressionTemplate.ExpressionTemplatePropertiesElement}";

        protected ExpressionTemplateFilter(QueryLocation queryLocation, FieldType placeholderFieldType)
        {
            QueryLocation = queryLocation;
            PlaceholderFieldType = placeholderFieldType;
        }

        protected QueryLocation QueryLocation { get; }

        protected FieldType PlaceholderFieldType { get; }

        /// <summary>
        /// The template types a numeric or boolean placeholder takes.
        /// </summary>
        protected virtual IEnumerable<TemplateType> TemplateTypesForNumericOrBoolean => [TemplateType.Numeric, TemplateType.Boolean];

        protected abstract IEnumerable<string> XQueryFilters();

        protected override string XQuery =>
            SearchMetadataPropertiesNode + "[" + string.Join(" and ", XQueryFilters().Where(f => f.Length > 0).Select(f => "(" + f + ")").DefaultIfEmpty("true()")) + "]";

        /// <summary>
        /// The placeholder's kind as the search properties name it (NumericIn..., MemberIn..., SetIn...); null for a
        /// placeholder no template fills.
        /// </summary>
        protected string PlaceholderKind => PlaceholderFieldType switch
        {
            FieldType.Numeric or FieldType.Value or FieldType.Boolean or FieldType.Calculation or FieldType.NumericExpression => "Numeric",
            FieldType.Member => "Member",
            FieldType.Tuple => "Tuple",
            FieldType.SetList or FieldType.Set => "SetList",
            FieldType.CalculationSetList => "CalculationSetList",
            _ => null
        };

        /// <summary>
        /// Templates whose type gives what the placeholder takes.
        /// </summary>
        protected string PlaceholderTypeFilter()
        {
            IEnumerable<TemplateType> types = PlaceholderKind switch
            {
                "Numeric" => TemplateTypesForNumericOrBoolean,
                "Member" => [TemplateType.Member],
                "Tuple" => [TemplateType.Member, TemplateType.Tuple],
                "SetList" => [TemplateType.Set, TemplateType.Member, TemplateType.Tuple],
                "CalculationSetList" => [TemplateType.CalculationSet],
                _ => []
            };

            return string.Join(" or ", types.Distinct().Select(t => $"TemplateType = \"{t}\"").DefaultIfEmpty("false()"));
        }

        /// <summary>
        /// Templates that may stand where the placeholder is: only rows and columns take templates that reference the
        /// opposite axis, and filters take no template that defines a set of its own (filter-unsafe).
        /// </summary>
        protected string QueryLocationFilter() => QueryLocation switch
        {
            QueryLocation.Axis => string.Empty,
            QueryLocation.Filters => "RowsColumnsOnly = \"false\" and FilterUnsafe = \"false\"",
            _ => "RowsColumnsOnly = \"false\""
        };
    }
}
