namespace GarmeFen.Resources.Query.ExpressionTemplates
{
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Query.QueryParts;

    /// <summary>
    /// Finds the <see cref="ExpressionTemplate"/> objects that can be applied to a query part standing in a placeholder:
    /// the template takes the part's kind in the placeholder's kind (the search properties NumericInNumeric,
    /// MemberInSetList, ...), may stand where the placeholder is, needs no single dimensionality when the part has
    /// several, and asks for no other dimension type than the part's (read from the cube definition). A time
    /// placeholder (the dimension tree's time functions of a hierarchy) takes the templates made for the part's
    /// dimension type. Written from its callers (028's query placeholder tab menu, 030's dimension tree).
    /// </summary>
    public class QueryPartExpressionTemplateFilter : ExpressionTemplateFilter
    {
        private readonly string _queryPartKind;
        private readonly bool _severalHierarchies;
        private readonly string _dimensionType;
        private readonly bool _referenceTemplatesOnly;
        private readonly bool _visibleInDimensionTreeOnly;

        /// <param name="queryPart">The part the template is to be applied to.</param>
        /// <param name="placeholderFieldType">The kind of the placeholder the part stands in.</param>
        /// <param name="queryLocation">Where in the query the placeholder is.</param>
        /// <param name="referenceTemplatesOnly">Only reference templates.</param>
        /// <param name="visibleInDimensionTreeOnly">Only the templates shown in the dimension tree.</param>
        /// <param name="cubeDefinition">The cube the part's hierarchies belong to.</param>
        public QueryPartExpressionTemplateFilter(IQueryPart queryPart, FieldType placeholderFieldType, QueryLocation queryLocation,
            bool referenceTemplatesOnly, bool visibleInDimensionTreeOnly, ICubeDefinition cubeDefinition)
            : base(queryLocation, placeholderFieldType)
        {
            _queryPartKind = KindOf(queryPart);
            _referenceTemplatesOnly = referenceTemplatesOnly;
            _visibleInDimensionTreeOnly = visibleInDimensionTreeOnly;

            var hierarchies = queryPart.Dimensionality ?? [];
            _severalHierarchies = hierarchies.Distinct().Count() > 1;
            // A hierarchy the cube definition takes for time counts as of a "Time" dimension, as the AMO data manager's
            // dimension type check has it.
            _dimensionType = hierarchies
                .Where(_ => cubeDefinition != null)
                .Select(h => cubeDefinition.IsTimeHierarchy(h) ? "Time"
                    : cubeDefinition.GetHierarchy(h)?.DimensionUniqueName is { } dimension ? cubeDefinition.GetDimension(dimension)?.Type
                    : null)
                .Where(t => !string.IsNullOrEmpty(t))
                .Distinct()
                .SingleOrDefaultIfMore();
        }

        protected override IEnumerable<object> Parameters => _dimensionType is null ? [] : [_dimensionType];

        protected override IEnumerable<string> XQueryFilters() =>
        [
            QueryPartFilter(),
            QueryLocationFilter(),
            _severalHierarchies ? "SingleDimensionality = \"false\"" : string.Empty,
            DimensionTypeFilter(),
            _referenceTemplatesOnly ? "ReferenceTemplate = \"true\"" : string.Empty,
            _visibleInDimensionTreeOnly ? "VisibleInDimensionTree = \"true\"" : string.Empty
        ];

        private string QueryPartFilter() =>
            PlaceholderFieldType == FieldType.Time ? string.Empty
            : PlaceholderKind is { } placeholderKind ? $"{_queryPartKind}In{placeholderKind} = \"true\""
            : "false()";

        /// <summary>
        /// A template asking for a dimension type takes only a part of that type; a time placeholder takes only the
        /// templates made for the part's type.
        /// </summary>
        private string DimensionTypeFilter()
        {
            const string noDimensionType = "not(DefaultFieldDimensionType != \"\")";
            if (PlaceholderFieldType == FieldType.Time)
                return _dimensionType is null ? "false()" : "DefaultFieldDimensionType = {0}";

            return _dimensionType is null ? noDimensionType : noDimensionType + " or DefaultFieldDimensionType = {0}";
        }

        /// <summary>
        /// The part's kind as the search properties name it: a value (measure, calculation, numeric template), a
        /// boolean, a set, or a member (members, hierarchies, tuples and other set components; one of [Measures] is a
        /// value).
        /// </summary>
        private static string KindOf(IQueryPart queryPart) => queryPart switch
        {
            BooleanTemplateInstance => "Boolean",
            Measure or FormulaMember or NumericTemplateInstance or ICalculation or IFormulaComponent => "Numeric",
            ISet or SetList => "Set",
            _ when queryPart.Dimensionality?.Contains("[Measures]") == true => "Numeric",
            _ => "Member"
        };
    }
}
