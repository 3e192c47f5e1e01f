using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Resources.Query.DebugDiagnostics;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Represents a typed placeholder or type-specific one dragged onto a query.
    /// These placeholders are used to display and receive query parts of a specific type.
    /// </summary>
    [Serializable]
    public abstract class TypedQueryPlaceholder
    {
        /// <summary>
        /// The control itself is not serialized; after deserialization it is null until
        /// UpdatePlaceholderControl or the setter assigns it again.
        /// </summary>
        [NonSerialized]
        private QueryPlaceholder _QueryPlaceholder;

        private string _placeholderClientId;
        private Guid _placeholderGuid;
        private InlineTemplateType _inlineTemplateType;

        /// <summary>
        /// Get the query parts (tabs) that should be created for this typed placeholder.
        /// </summary>
        /// <param name="helper">An object with helpful information about the query.</param>
        /// <returns>A bunch of query parts.</returns>
        public abstract IEnumerable<IQueryPart> GetTabQueryParts(PlaceholderHelper helper);

        /// <summary>
        /// Returns the type of field that could be dropped on the placeholder.
        /// Example: can we drop anything else on this placeholder, or is the contents of the placeholder of a particular type.
        /// </summary>
        public abstract FieldType FieldType { get; }

        /// <summary>
        /// The "display" query placeholder in the query.
        /// </summary>
        public QueryPlaceholder QueryPlaceholder { get { return _QueryPlaceholder; } internal set { _QueryPlaceholder = value; } }

        /// <summary>The placeholder's name as its title shows it (messages about the placeholder name it so).</summary>
        public string DisplayName => QueryPlaceholder?.Name;

        /// <summary>
        /// The client-side id of the display query placholder.
        /// </summary>
        public String PlaceholderClientId { get { return _placeholderClientId; } }

        /// <summary>
        /// A guid that identifies this placeholder.
        /// </summary>
        public Guid PlaceholderGuid { get { return _placeholderGuid; } }

        /// <summary>
        /// Returns the inline template types supported by this placeholder.
        /// </summary>
        public virtual InlineTemplateType InlineTemplateType { get { return _inlineTemplateType; } }

        /// <summary>
        /// Whether the placeholder's contents should be displayed compressed when space is constrained.
        /// </summary>
        public bool AutoCompress { get; set; }

        /// <summary>
        /// This is null if no default template should be created when a new object is dropped onto the placeholder.
        /// </summary>
        public Guid? DefaultTemplate { get; }

        /// <summary>
        /// Another template that should be used when using the path to get additional functions and options.
        /// </summary>
        public Guid? SecondaryTemplate { get; }

        /// <summary>
        /// Used without a control: the client id stays null and a fresh guid is made.
        /// </summary>
        protected TypedQueryPlaceholder(InlineTemplateType inlineTemplates)
        {
            _inlineTemplateType = inlineTemplates;
            _placeholderGuid = Guid.NewGuid();
        }

        protected TypedQueryPlaceholder(QueryPlaceholder queryPlaceholder, InlineTemplateType inlineTemplates)
        {
            QueryPlaceholder = queryPlaceholder;
            _placeholderClientId = queryPlaceholder.ClientID;
            _inlineTemplateType = inlineTemplates;
            DefaultTemplate = queryPlaceholder.DefaultTemplate;
            SecondaryTemplate = queryPlaceholder.SecondaryTemplate;
            // An empty guid on the control means none was assigned yet, so a new one is generated;
            // otherwise the control's guid is kept so the identity stays stable across requests.
            _placeholderGuid = queryPlaceholder.PlaceholderGuid == Guid.Empty ? Guid.NewGuid() : queryPlaceholder.PlaceholderGuid;
        }

        /// <summary>
        /// Updates or creates a control that will be used to display the content of this typed placeholder.
        /// </summary>
        /// <param name="queryPlaceholder">The user control to update with the correct information.</param>
        /// <param name="statePocketKey">Needed to identify this placeholder within the framework.</param>
        /// <param name="size">An arbitrary size we use to determine if we should compress the contents of the tab at the end.</param>
        public virtual void UpdatePlaceholderControl(QueryPlaceholder queryPlaceholder, String statePocketKey, int size)
        {
            QueryPlaceholder = queryPlaceholder;
            QueryPlaceholder.StatePocketKey = statePocketKey;
            QueryPlaceholder.PlaceholderGuid = PlaceholderGuid;
            // Contents are compressed once the size passes 40; for example, 41 compresses and 40
            // does not.
            QueryPlaceholder.Compressed = size > 40;
            QueryPlaceholder.DefaultTemplate = DefaultTemplate;
            QueryPlaceholder.SecondaryTemplate = SecondaryTemplate;
            // Child controls are removed so tabs can be rebuilt by Bind without duplicates.
            QueryPlaceholder.Controls.Clear();
        }

        /// <summary>
        /// Returns the ids of the tabs created by this typed placeholder.
        /// </summary>
        public IEnumerable<Guid> GetTabIds(PlaceholderHelper helper)
        {
            return GetTabQueryParts(helper).Select(qp => qp.Guid);
        }

        /// <summary>
        /// Clears the internal placeholder and asks to refill the tabs, which will create new tabs.
        /// </summary>
        public virtual void Bind(PlaceholderHelper helper)
        {
            // Clearing first keeps old tabs from being left beside the new ones.
            QueryPlaceholder.Clear();
            QueryPlaceholder.AddTabs(CreateAllTabs(helper));
        }

        public IEnumerable<DesignPlaceholderTab> CreateAllTabs(PlaceholderHelper helper)
        {
            return GetTabQueryParts(helper).Select(qp => CreateTab(helper, qp));
        }

        public DesignPlaceholderTab CreateTab(PlaceholderHelper helper, IQueryPart queryPart)
        {
            var tab = new DesignPlaceholderTab(queryPart.GetCaption(helper.CubeDefinition, helper.Query),
                                               queryPart.GetDescription(helper.CubeDefinition, helper.Query) + QueryDebugDiagnostics.ProfilingInfo(queryPart),
                                               queryPart.Guid,
                                               PlaceholderGuid);
            // Appends the type class; for ordinary parts this leaves a trailing space, which is
            // harmless.
            tab.CssClass = tab.CssClass + " " + TabCssClass(queryPart);
            tab.AugmentIconPath = QueryPartIconProvider.GetIconFullName(helper.CubeDefinition, queryPart);
            return tab;
        }

        private static string TabCssClass(IQueryPart queryPart)
        {
            if (queryPart is NumericTemplateInstance
                || queryPart.IsSystemTemplate(SystemResources.Null))
            {
                // Numeric and null constants share the same styling.
                return "tab-type-constant";
            }

            if (queryPart is OperatorTemplateInstance)
            {
                return "tab-type-operator";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the query part that should be in the display query representing this placeholder.
        /// </summary>
        public virtual IQueryPart GetPlaceholderQueryPart(PlaceholderHelper helper)
        {
            return null;
        }

        /// <summary>
        /// Finds the query part that corresponds to the guid.  It can either be a tab directly, or a sub-level query part.
        /// </summary>
        public IQueryPart FindTabQueryPart(PlaceholderHelper helper, Guid descendantQueryPartId)
        {
            // Matches a tab by its own guid or by any descendant's guid, and returns the top-level
            // tab, not the descendant.
            return GetTabQueryParts(helper).FirstOrDefault(qp => qp.Guid == descendantQueryPartId || new[] { qp }.FindQueryPart(descendantQueryPartId) != null);
        }

        /// <summary>
        /// Used when pushing a calculation to the display window:  this acts as a hook to the client
        /// to return the proper query part to be inserted into the display window.
        /// This function returns the query part that should be inserted in the calculation.
        /// When another query part is inserted into the calculation, we want the other part to go into the calculation,
        /// not the entire calculation into the parts in a set or setlist (when the placeholder has multiple parts).
        /// Don't assume that GetAsSingleQueryPart() can be used to compile the parameters for our functions.
        /// </summary>
        public virtual IQueryPart GetAsSingleQueryPart(IReadOnlyList<IQueryPart> queryParts)
        {
            // Single() throws unless exactly one part is given; overrides such as the set list
            // combine several parts.
            return queryParts.Single();
        }

        public virtual IPlaceholderTabContext GetTabContextForPlaceholder(PlaceholderHelper placeholderHelper, TabMenuItemsArgs request)
        {
            return new QueryPlaceholderTabContext(request, placeholderHelper);
        }

        /// <summary>
        /// TRUE if a function can be placed on this placeholder.  Functions cannot be placed on
        /// drill templates, numeric templates, string templates and pins.
        /// </summary>
        public bool CanInsertFunction
        {
            get
            {
                return IsInsertFunctionType(FieldType);
            }
        }

        /// <summary>
        /// TRUE if a function can be placed on this placeholder.  Functions cannot be placed on
        /// drill templates, numeric templates, string templates and pins.
        /// </summary>
        public static bool IsInsertFunctionType(FieldType fieldType)
        {
            // Formula, set list, tuple and drillthrough set list fields accept functions; KPI
            // measure and dimension fields are checked next.
            bool areInsertFunctionTypes = fieldType.IsFormulaField() || fieldType.IsSetListField() || fieldType.IsTupleField() || fieldType.IsDrillthroughOverrideSetListField();
            if (!areInsertFunctionTypes)
            {
                areInsertFunctionTypes = fieldType == FieldType.KpiMeasureField || fieldType == FieldType.DimensionField;
            }

            return areInsertFunctionTypes;
        }

        /// <summary>
        /// Given a query part, wrap it so that it can be added to this placeholder.
        /// </summary>
        public virtual IQueryPart WrapForPlaceholder(IQueryPart queryPart)
        {
            return queryPart;
        }
    }
}
