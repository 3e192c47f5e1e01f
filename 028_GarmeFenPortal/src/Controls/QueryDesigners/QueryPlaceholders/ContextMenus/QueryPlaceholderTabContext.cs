/*
 * Builds the state behind a query designer tab's context menu and answers what that menu may
 * offer. The request-based constructor finds the selected query parts by id, first in the session
 * resource and then through the placeholder helper. It sets Kind from the raw selection and then
 * strips a lone wrapper and referenced parts. It also records the cube, where the placeholder sits
 * in the query and its field type. Template searches, common reference templates, option items and
 * the unwrap and extract checks all read that stored state, so it must be complete before they are
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources;
using GarmeFen.Resources.Query.ExpressionTemplates;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;
using GarmeFen.Portal.Modules;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus
{
    internal class QueryPlaceholderTabContext : IPlaceholderTabContext
    {
        public PlaceholderHelper TabPlaceholderHelper { get; set; }

        /// <summary>
        /// After setup this holds a single wrapper's inner part instead of the wrapper itself.
        /// </summary>
        public IReadOnlyList<IQueryPart> TabQueryParts { get; private set; }

        /// <summary>
        /// TabQueryParts unwrapped past referenced parts; template matching and the operator-only
        /// check use this.
        /// </summary>
        public IEnumerable<IQueryPart> InnerQueryParts { get; private set; }

        public ICubeDefinition CubeDefinition { get; internal set; }

        public QueryLocation TabLocationInQuery { get; internal set; }

        public FieldType PlaceholderFieldType { get; internal set; }

        public ContextKind Kind { get; private set; }

        /// <summary>
        /// Reads through TabPlaceholderHelper, which the parts-only constructor leaves unset until
        /// assigned.
        /// </summary>
        public QueryClipboardOperation ClipboardOperation => TabPlaceholderHelper.Clipboard.Operation;

        /// <summary>
        /// Only the parts are known here, so cube, location and field type keep their defaults
        /// unless set through the internal setters.
        /// </summary>
        public QueryPlaceholderTabContext(IEnumerable<IQueryPart> tabQueryParts) => SetUpWithQueryParts(tabQueryParts);

        public QueryPlaceholderTabContext(TabMenuItemsArgs request, PlaceholderHelper tabPlaceholderHelper)
        {
            TabPlaceholderHelper = tabPlaceholderHelper;

            // Each tab id must resolve, or FindQueryPart throws and the context is not built.
            var queryParts = FindQueryParts(tabPlaceholderHelper.StatePocketKey, request, tabPlaceholderHelper);
            SetUpWithQueryParts(queryParts);

            CubeDefinition = tabPlaceholderHelper.CubeDefinition;
            // Location may come from a base designer placeholder rather than this one; see
            // GetBaseTypedQueryPlaceholder.
            TabLocationInQuery = GetPlaceholderLocationInQuery(tabPlaceholderHelper, request.PlaceholderId);
            PlaceholderFieldType = GetPlaceholderFieldType(tabPlaceholderHelper, request.PlaceholderId);
        }

        void SetUpWithQueryParts(IEnumerable<IQueryPart> tabQueryParts)
        {
            TabQueryParts = tabQueryParts.ToArray();

            // Kind is decided before unwrapping because the wrapper is lost afterwards: a wrapper
            // around an InsertFunctionPlaceholder gives Placeholder, any other wrapper gives
            // RightClickDrag, and anything else gives Tab.
            var wrapper = TabQueryParts.SingleOrDefaultIfMore() as QueryPartWrapper;
            Kind = wrapper is { QueryPart: InsertFunctionPlaceholder } ? ContextKind.Placeholder :
                   wrapper is not null ? ContextKind.RightClickDrag :
                   ContextKind.Tab;

            // TabQueryParts is unchanged since the previous lookup, so the same wrapper is found
            // and replaced by its wrapped part.
            wrapper = TabQueryParts.SingleOrDefaultIfMore() as QueryPartWrapper;
            if (wrapper is not null)
                TabQueryParts = [wrapper.QueryPart];

            InnerQueryParts = UnwrapToSimplestRepresentation(TabQueryParts);
        }

        /// <summary>
        /// Given an ID of something in the context of a PlaceholderHelper, and a State pocket key, go and find the root ResourceReference, parse it, and find
        /// the actual QueryPart in question from the resource.
        /// </summary>
        static IEnumerable<IQueryPart> FindQueryParts(string statePocketKey, TabMenuItemsArgs request, PlaceholderHelper helper)
        {
            // When the session has no reference the resource is null, and every id is then looked
            // up through the helper.
            var resource = statePocketKey.SafeGetResourceReferenceFromSession()?.ResourceForRead;
            // ToList runs the lookups at once, so a missing part throws inside the constructor
            // rather than on later enumeration.
            return request.TabIds.Select(tabId => FindQueryPart(resource, helper, tabId)).ToList();
        }

        static IQueryPart FindQueryPart(Resource? resource, PlaceholderHelper helper, Guid queryPartId)
        {
            // Searches the resource's top-level parts and their descendants for a matching Guid
            // before falling back to the helper.
            if (resource is IQueryPartContainer container && container.TopLevelQueryParts().RecurseOnQueryParts(_ => _.Guid == queryPartId).FirstOrDefault() is { } qp)
                return qp;

            return
                helper.FindQueryPart(queryPartId)
                  ?? throw new InvalidOperationException("Context query part not found");
        }

        static IEnumerable<IQueryPart> UnwrapToSimplestRepresentation(IReadOnlyList<IQueryPart> tabQueryParts) => QueryPart.UnwrapPastReferencedQueryParts(tabQueryParts, true);

        /// <summary>
        /// RowsColumns is tested first, so a set list flagged for both rows/columns and filters is
        /// treated as Axis.
        /// </summary>
        static QueryLocation GetPlaceholderLocationInQuery(PlaceholderHelper tabPlaceholderHelper, Guid tabPlaceholderId) =>
            GetBaseTypedQueryPlaceholder(tabPlaceholderHelper, tabPlaceholderId) switch
            {
                SetListQueryPlaceholder { RowsColumns: true } => QueryLocation.Axis,
                SetListQueryPlaceholder { Filter: true } => QueryLocation.Filters,
                _ => QueryLocation.Elsewhere
            };

        static TypedQueryPlaceholder GetBaseTypedQueryPlaceholder(PlaceholderHelper helper, Guid tabPlaceholderId)
        {
            PlaceholderHelper baseHelper = PlaceholderHelper.FromStatePocketKey(helper.StackController.FindBasePlaceholderHelperKey(helper.StatePocketKey));
            // When the base helper on the stack has a designer placeholder, that placeholder
            // decides the location instead of the tab's own placeholder.
            if (baseHelper.DesignerPlaceholderGuid != Guid.Empty)
                return baseHelper.FindPlaceholderById(baseHelper.DesignerPlaceholderGuid);

            return helper.FindPlaceholderById(tabPlaceholderId);
        }

        static FieldType GetPlaceholderFieldType(PlaceholderHelper helper, Guid tabPlaceholderId)
        {
            var fieldType = helper.FindPlaceholderById(tabPlaceholderId).FieldType;
            // DrillThrough placeholders are handled as Value for every check that reads
            // PlaceholderFieldType.
            return fieldType is FieldType.DrillThrough ? FieldType.Value : fieldType;
        }

        /// <summary>
        /// Builds the part that expression templates are matched against, and creates new objects
        /// on each read. For example, three inner members in a Set placeholder give a SetList of
        /// three sets, in a Value placeholder they give a Sum formula over all three, and in any
        /// other field type they give null.
        /// </summary>
        IQueryPart? TemplateFilterQueryPart
        {
            get
            {
                if (OnlyOperatorsSelected) return null;

                // A lone member in a Set or Tuple placeholder whose tab part is a container
                // carrying a selection-type template returns the container, so that template stays
                // part of the match.
                if (IsMemberInSetList(InnerQueryParts, PlaceholderFieldType) && TabQueryParts.Single() is SetComponentContainerSet container
                 && container.TemplateInstances.Any(IsSelectionTypeTemplate)) return container;

                if (InnerQueryParts.IsSingular()) return InnerQueryParts.Single();
                if (PlaceholderFieldType is FieldType.Set) return new SetList([.. InnerQueryParts.Select(QueryPart.ToSet)]);
                if (PlaceholderFieldType is FieldType.Value) return new FormulaMember(new Formula(FormulaType.Sum, InnerQueryParts));

                return null;
            }
        }

        /// <summary>
        /// All returns true for an empty sequence, so an empty selection counts as operators only
        /// and yields no template filter part.
        /// </summary>
        bool OnlyOperatorsSelected => InnerQueryParts.All(qp => qp is OperatorTemplateInstance);

        static bool IsMemberInSetList(IEnumerable<IQueryPart> innerQueryParts, FieldType placeholderFieldType) =>
            innerQueryParts.SingleOrDefaultIfMore() is IMember && (placeholderFieldType is FieldType.Set ||
            placeholderFieldType is FieldType.Tuple);

        static bool IsSelectionTypeTemplate(TypedTemplateInstance typedTemplateInstance) => typedTemplateInstance.TemplateResourceReference.ResourceForRead.SelectionType;

        public IReadOnlyList<ExpressionTemplate> GetApplicableExpressionTemplates()
        {
            var filter = new CachedResourceTypeFilter<ExpressionTemplate>();

            // Each resource switch adds a filter or leaves it out, and the spread below merges the
            // lists into one filter array.
            IReadOnlyList<IsSystemResourceFilter> systemFunctionFilters = ResourceSwitch.SystemFunctionsOnly.Enabled ? [new(true),]
                                                                        : [];

            IReadOnlyList<SearchFilterNot> accountingFunctionFilters = ResourceSwitch.AccountingFunctions.Enabled ? []
                                                                     : [new SearchFilterNot(new ExactTagFilter("Accounting functions")),];

            // An insert-function placeholder has no query part to match, so templates are chosen
            // by field type and location, with reference templates excluded.
            if (InnerQueryParts.SingleOrDefaultIfMore() is InsertFunctionPlaceholder)
            {
                var placeholderFilter = new PlaceholderExpressionTemplateFilter(PlaceholderFieldType, TabLocationInQuery);
                var orgId = new OrganizationId(Organization.Current.Id);
                ISearchFilter[] filters = [
                    filter,
                    ..systemFunctionFilters,
                    ..accountingFunctionFilters,
                    placeholderFilter,
                    new NonReferenceTemplatesFilter()
                ];
                return CurrentUserResourceService.Static.SearchAllVisibleResources<ExpressionTemplate>(orgId, filters).OfType<ExpressionTemplate>().ToList();
            }

            // Filter-operator placeholders, and selections with no filter part, fall through to an
            // empty result.
            if (PlaceholderFieldType is not FieldType.FilterOperator && TemplateFilterQueryPart is not null)
            {
                ISearchFilter codatFilter = new QueryPartExpressionTemplateFilter(TemplateFilterQueryPart, PlaceholderFieldType, TabLocationInQuery, false, false, CubeDefinition);

                var orgId = new OrganizationId(Organization.Current.Id);
                ISearchFilter[] filters = [filter, ..systemFunctionFilters, ..accountingFunctionFilters, codatFilter];
                return CurrentUserResourceService.Static.SearchAllVisibleResources<ExpressionTemplate>(orgId, filters).OfType<ExpressionTemplate>().ToList();
            }

            return [];
        }

        public IEnumerable<ExpressionTemplate> GetCommonAppliedReferenceTemplates()
        {
            // Each call compares the templates on the given parts by their template resource
            // reference Id.
            var tabTemplates = TabQueryParts.IntersectMany(GetReferenceTemplates, ti => ti.TemplateResourceReference.Id);
            var innerTabTemplates = InnerQueryParts.IntersectMany(GetReferenceTemplates, ti => ti.TemplateResourceReference.Id);

            // Tab-level and inner-level results are joined without removing duplicates, so a
            // template found at both levels appears twice.
            return tabTemplates.Concat(innerTabTemplates).Select(t => t.TemplateResource);
        }

        static IEnumerable<TypedTemplateInstance> GetReferenceTemplates(IQueryPart queryPart) =>
            queryPart is ITemplateAugmentable augmentable ? augmentable.TemplateInstances : Enumerable.Empty<TypedTemplateInstance>();

        /// <summary>
        /// With no tab parts the builder is never created.
        /// </summary>
        public IEnumerable<PelvazoOptionItemBase> GetOptions() => ShouldShowOptions ? GetOptionBuilder().GetItems() : Enumerable.Empty<PelvazoOptionItem>();

        bool ShouldShowOptions => TabQueryParts is not null && TabQueryParts.Any();

        /// <summary>
        /// Virtual so a derived context can supply a different item builder.
        /// </summary>
        protected virtual QueryPlaceholderTabContextItemBuilder GetOptionBuilder() => new(this);

        public bool CanUnwrap(IQueryPart queryPart) => queryPart is TypedTemplateInstance ti && QueryPartUnwrapper.CanUnwrapQueryPart(ti, PlaceholderFieldType);

        public bool CanExtractNamedSet() => PlaceholderFieldType is FieldType.Set;

        /// <summary>
        /// Member and Value placeholders qualify unless only operators are selected; Set
        /// placeholders qualify only when the template filter part is a formula component.
        /// </summary>
        public bool CanExtractCalculatedMember() =>
            (PlaceholderFieldType is FieldType.Member && !OnlyOperatorsSelected) ||
            (PlaceholderFieldType is FieldType.Value && !OnlyOperatorsSelected) ||
            (PlaceholderFieldType is FieldType.Set && TemplateFilterQueryPart is IFormulaComponent);
    }
}
