#region

using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Resources;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

#endregion

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// <see cref="PlaceholderHelper"/> class for <see cref="KpiQuery"/> placeholders.
    /// </summary>
    public class KpiQueryPlaceholderHelper : QueryPlaceholderHelper
    {
        /// <summary>
        /// Valid only when the helper was built with a KpiQuery; the cast throws for any other
        /// query type.
        /// </summary>
        internal KpiQuery KpiQuery => (KpiQuery) Query;

        public KpiQueryPlaceholderHelper(KpiQuery query, IStatePocket statePocket, ICubeConnectionInfo connection,
            TemplateInstanceStackController tiesController, IDictionary<Guid, int> placeholderSizes)
            : base(query, statePocket, connection, tiesController, placeholderSizes) {}

        public KpiQueryPlaceholderHelper(IStatePocket statePocket)
            : base(statePocket) {}

        /// <summary>
        /// Pin placeholders are searched before set-list placeholders, so a part found in both
        /// resolves to the pin placeholder. Returns null when no placeholder holds the part.
        /// </summary>
        public override TypedQueryPlaceholder FindPlaceholderContainingQueryPart(Guid queryPartId) {
            Predicate<IQueryPart> matchesGuid = qp => qp.Guid == queryPartId;
            // Recursion stops at the matching part itself and at parts with a missing resource, so
            // the walk neither descends below a match nor into unresolved parts.
            Predicate<IQueryPart> doNotRecurse = qp => matchesGuid(qp) || QueryPartTraversal.DoNotRecurseOnMissingResource(qp);

            KpiPinQueryPlaceholder pinPlaceholder = QueryPlaceholders.OfType<KpiPinQueryPlaceholder>()
                .FirstOrDefault(ph => ph.GetKpiPinDataSource(this, Query).Cast<IQueryPart>()
                    .RecurseOnQueryParts(doNotRecurse, null, null, null, matchesGuid)
                    .Any());

            // Skips the set-list search once a pin placeholder has matched.
            if (pinPlaceholder != null) return pinPlaceholder;

            SetListQueryPlaceholder setListPlaceholder = QueryPlaceholders.OfType<SetListQueryPlaceholder>()
                .FirstOrDefault(ph => ph.GetSetListDataSource(Query)
                    .RecurseOnQuery(matchesGuid, null, null, null, doNotRecurse, out _, 0).Any());

            return setListPlaceholder;
        }

        protected override DropHandlerFactory DropHandlerFactory => new KpiDropHandlerFactory(this);

        private static void SetActualPinDefaults(PlaceholderHelper helper, KpiPinTemplateInstance pin) {
            pin.Name = new(UserControls.ResourceControls.Kpis.KpiText.Label_Actual);
            pin.Type = PinType.Actual;
        }

        private static void SetTargetPinDefaults(PlaceholderHelper helper, KpiPinTemplateInstance pin) {
            pin.Name = new(UserControls.ResourceControls.Kpis.KpiText.Label_Target);
            pin.Type = PinType.Target;
        }

        private static void SetAnchorPinDefaults(PlaceholderHelper helper, KpiPinTemplateInstance pin) {
            pin.Name = new(UserControls.ResourceControls.Kpis.KpiText.Label_Anchor);
            pin.Type = PinType.Anchor;
        }

        /// <summary>
        /// The new name is derived from the names already used by Others pins, so repeated
        /// additions get distinct names.
        /// </summary>
        private static void SetOthersPinDefaults(PlaceholderHelper helper, KpiPinTemplateInstance pin) {
            var existingOthers = ((KpiQueryPlaceholderHelper) helper).KpiQuery.Pins
                .Where(p => p.Type == PinType.Other).Select(p => p.Name.Value);
            pin.Name = new(Kpi.ReturnKpiPinName(existingOthers, UserControls.ResourceControls.Kpis.KpiText.Label_Other));
            pin.Type = PinType.Other;
        }

        /// <summary>
        /// Adds an <see cref="KpiPinQueryPlaceholder"/> with the specified <see cref="QueryPlaceholder"/>
        /// and <see cref="KpiPlaceholderType"/> to the helper.
        /// </summary>
        public void AddKpiPinQueryPlaceholder(QueryPlaceholder queryPlaceholder, KpiPlaceholderType kpiPlaceholderType) {
            // Each placeholder type selects a matching trio of defaults setter, data source and
            // inline template type; adding a new type means extending all three together.
            SetPinDefaults setPinDefaults;
            GetKpiPinDataSource getKpiPinDataSource;
            InlineTemplateType inlineTemplateType = InlineTemplateType.None;
            switch (kpiPlaceholderType) {
                case KpiPlaceholderType.Actual:
                    setPinDefaults = SetActualPinDefaults;
                    getKpiPinDataSource = GetActualDataSource;
                    inlineTemplateType = InlineTemplateType.KpiActual;
                    break;
                case KpiPlaceholderType.Target:
                    setPinDefaults = SetTargetPinDefaults;
                    getKpiPinDataSource = GetTargetDataSource;
                    inlineTemplateType = InlineTemplateType.KpiTarget;
                    break;
                case KpiPlaceholderType.Anchor:
                    setPinDefaults = SetAnchorPinDefaults;
                    getKpiPinDataSource = GetAnchorDataSource;
                    inlineTemplateType = InlineTemplateType.KpiAnchor;
                    break;
                case KpiPlaceholderType.Others:
                    setPinDefaults = SetOthersPinDefaults;
                    getKpiPinDataSource = GetOthersDataSource;
                    inlineTemplateType = InlineTemplateType.KpiOther;
                    break;
                // Any enum value outside the four handled types fails at once rather than creating
                // a placeholder without a data source.
                default:
                    throw new InvalidOperationException(
                        string.Format("Unknown KPI placeholder type: {0}", kpiPlaceholderType));
            }

            KpiPinQueryPlaceholder kpiPinQueryPlaceholder =
                new(queryPlaceholder, kpiPlaceholderType, getKpiPinDataSource, setPinDefaults, inlineTemplateType);
            // The placeholder is fully configured before it is added to the helper.
            AddQueryPlaceholder(kpiPinQueryPlaceholder, true);
        }

        /// <summary>
        /// Adds a <see cref="SetListQueryPlaceholder"/> for the boundaries with the specified <see cref="QueryPlaceholder"/> to the helper.
        /// </summary>
        public void AddBoundariesQueryPlaceholder(QueryPlaceholder queryPlaceholder) {
            // The default template is set on the placeholder before the typed wrapper is created
            // from it.
            queryPlaceholder.DefaultTemplate = SystemResources.Boundaries;
            SetListQueryPlaceholder setListQueryPlaceholder = new(queryPlaceholder, GetBoundariesDataSource,
                BoundariesAddSet, BoundariesAddSets, InlineTemplateType.KpiBoundaries);
            AddQueryPlaceholder(setListQueryPlaceholder, true);
        }

        /// <summary>
        /// Despite its name, this registers the KPI filters zone through the shared filter
        /// placeholder setup.
        /// </summary>
        public void AddSetListQueryPlaceholder(QueryPlaceholder queryPlaceholder) {
            AddFilterQueryPlaceholder(queryPlaceholder, GetFiltersDataSource,
                FiltersAddSet, FiltersAddSets);
        }

        #region Static Methods for Setting up KpiPlaceholders

        /// <summary>
        /// Gets the Filters source for an <see cref="SetListQueryPlaceholder"/> for filters in the designer
        /// </summary>
        private static SetList GetFiltersDataSource(MdxQuery query) => ((KpiQuery) query).Filters;

        /// <summary>
        /// Gets the <see cref="KpiPinTemplateInstance"/> for the actual value of the KPI from the <see cref="KpiQuery"/>.
        /// </summary>
        private static List<KpiPinTemplateInstance> GetActualDataSource(PlaceholderHelper helper, MdxQuery query) =>
            ((KpiQuery) query).Pins.FindAll(pin => pin.Type == PinType.Actual);

        /// <summary>
        /// Gets the <see cref="KpiPinTemplateInstance"/> for the targetpin value of the KPI from the <see cref="KpiQuery"/>.
        /// </summary>
        private static List<KpiPinTemplateInstance> GetTargetDataSource(PlaceholderHelper helper, MdxQuery query) =>
            ((KpiQuery) query).Pins.FindAll(pin => pin.Type == PinType.Target);

        /// <summary>
        /// Gets the <see cref="KpiPinTemplateInstance"/> for the anchor value of the KPI from the <see cref="KpiQuery"/>.
        /// </summary>
        private static List<KpiPinTemplateInstance> GetAnchorDataSource(PlaceholderHelper helper, MdxQuery query) =>
            ((KpiQuery) query).Pins.FindAll(pin => pin.Type == PinType.Anchor);

        /// <summary>
        /// Gets the <see cref="KpiPinTemplateInstance"/> for the others pins of the KPI from the <see cref="KpiQuery"/>.
        /// </summary>
        private static List<KpiPinTemplateInstance> GetOthersDataSource(PlaceholderHelper helper, MdxQuery query) =>
            ((KpiQuery) query).Pins.FindAll(pin => pin.Type == PinType.Other);

        /// <summary>
        /// Gets the boundaries of the KPI from the <see cref="KpiQuery"/>.
        /// </summary>
        private static SetList GetBoundariesDataSource(MdxQuery query) => ((KpiQuery) query).Boundaries;

        /// <summary>
        /// Gets the method that adds a boundary set to the <see cref="KpiQuery"/>.
        /// </summary>
        private static AddSet BoundariesAddSet(PlaceholderHelper helper, QueryBuilder queryBuilder) =>
            ((KpiQueryBuilder) queryBuilder).AddBoundarySet;

        /// <summary>
        /// Gets the method that adds one or more boundary sets to the <see cref="KpiQuery"/>.
        /// </summary>
        private static AddSets BoundariesAddSets(PlaceholderHelper helper, QueryBuilder queryBuilder) =>
            ((KpiQueryBuilder) queryBuilder).AddBoundarySets;

        /// <summary>
        /// Gets the method that adds a filter set to the <see cref="KpiQuery"/>.
        /// </summary>
        private static AddSet FiltersAddSet(PlaceholderHelper helper, QueryBuilder queryBuilder) =>
            ((KpiQueryBuilder) queryBuilder).AddFilterSet;

        /// <summary>
        /// Gets the method that adds one or more filter sets to the <see cref="KpiQuery"/>.
        /// </summary>
        private static AddSets FiltersAddSets(PlaceholderHelper helper, QueryBuilder queryBuilder) =>
            ((KpiQueryBuilder) queryBuilder).AddFilterSets;

        #endregion //Static Methods for Setting up KpiPlaceholders
    }
}
