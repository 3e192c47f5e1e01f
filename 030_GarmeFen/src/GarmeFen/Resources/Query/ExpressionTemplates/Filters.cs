namespace GarmeFen.Resources.Query.ExpressionTemplates
{
    using System.Collections.Generic;
    using System.Linq;
    using GarmeFen.Core.Persistence.SearchFilters;
    using Pelvazo.Query;
    using Pelvazo.Query.QueryParts;

    /// <summary>
    /// Represents a <see cref="SearchFilter"/> that is used to filter templates that are NOT eligible for creating reference calculations.
    /// </summary>
    public class NonReferenceTemplatesFilter : SearchFilterBase
    {
        #region Properties

        /// <summary>
        /// Gets the XQuery template used for searching calculated measure templates.
        /// </summary>
        protected override string XQuery => $"{ExpressionTemplateFilter.SearchMetadataPropertiesNode}/ReferenceTemplate[. = \"false\"]";
        #endregion
    }

    /// <summary>
    /// Represents a filter used when searching <see cref="ExpressionTemplate"/> objects
    /// when building calculated dimension and measure members.
    /// </summary>
    public class PlaceholderExpressionTemplateFilter : ExpressionTemplateFilter
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="PlaceholderExpressionTemplateFilter"/>.
        /// </summary>
        /// <param name="placeholderFieldType">The placeholder type being constructed.</param>
        /// <param name="queryLocation">A value specifying where the template is expected to be returned.</param>
        public PlaceholderExpressionTemplateFilter(FieldType placeholderFieldType, QueryLocation queryLocation)
            : base(queryLocation, placeholderFieldType)
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the sequence of <see cref="TemplateType"/> objects that are used as part of get measure/dimension or calculated placeholder searches.
        /// </summary>
        protected override IEnumerable<TemplateType> TemplateTypesForNumericOrBoolean =>
            base.TemplateTypesForNumericOrBoolean.Concat(
            [
                TemplateType.Logical
            ]);
        #endregion

        #region Methods

        /// <summary>
        /// Gets the sequence of <see cref="string"/> objects corresponding the search filter criteria.
        /// </summary>
        /// <returns>The sequence of filter statements.</returns>
        protected override IEnumerable<string> XQueryFilters() =>
        [
            PlaceholderTypeFilter(),
            QueryLocationFilter()
        ];
        #endregion
    }

    /// <summary>
    /// Finds reference templates whose ReferenceTemplateToggleGroupId metadata equals a given id.
    /// The id is sent as a search parameter rather than written into the XQuery text.
    /// </summary>
    public class ReferenceTemplateToggleGroupFilter : SearchFilterBase
    {
        #region Fields

        /// <summary>
        /// Set only in the constructor and read only by Parameters.
        /// </summary>
        private readonly string toggleGroupId;
        #endregion

        #region Constructors

        /// <summary>
        /// The id is stored as given, with no check for null or empty.
        /// </summary>
        public ReferenceTemplateToggleGroupFilter(string toggleGroupId)
        {
            // The doubled braces in the interpolated XQuery produce a literal {0}, which is
            // matched to this value through Parameters.
            this.toggleGroupId = toggleGroupId;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the XQuery template used for searching calculated measure templates.
        /// </summary>
        protected override string XQuery => $"{ExpressionTemplateFilter.SearchMetadataPropertiesNode}/ReferenceTemplateToggleGroupId[. = {{0}}]";

        /// <summary>
        /// Gets an optional sequence of parameter values that will be passed with the search request.
        /// </summary>
        protected override IEnumerable<object> Parameters
        {
            // The iterator runs again each time the sequence is enumerated, always yielding the
            // stored toggle group id.
            get
            {
                // This value fills the {0} placeholder in XQuery, so it must stay the first and
                // only item yielded. Adding another parameter before it would shift the positions
                // and bind the wrong value.
                yield return toggleGroupId;
            }
        }
        #endregion
    }
}
