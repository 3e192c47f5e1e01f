/*
 * Lets a query designer edit a calculated member resource. The resource is reached through
 * ResourceInstance, and each placeholder pairs a getter with an assigner that reads or writes one
 * of its fields: parent, measure group or caption. The formula and the drillthrough override set
 * are read from the CalculatedMemberQuery. UpdateResource copies that query-side state back into
 * the resource after the base class applies the designer query and before each design response is
 * built. Dropping a tab on the bin clears whichever resource field holds it, and
 * FindPlaceholderContainingQueryPart maps a query part back to the placeholder that shows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Presentation;
using Pelvazo.Cryptography;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Collections;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CalculatedMembers;
using Pelvazo.Query;

namespace GarmeFen.Portal.Controls
{
    public class CalculatedMemberQueryPlaceholderHelper : CellSetQueryPlaceholderHelper
    {
        /// <summary>
        /// Every read recasts ResourceReference.ResourceForWrite, so the cast throws if the
        /// reference holds anything other than a PelvazoCalculatedMember, and all getters and
        /// assigners below edit that same object.
        /// </summary>
        private PelvazoCalculatedMember ResourceInstance => (PelvazoCalculatedMember)ResourceReference.ResourceForWrite;

        protected override DropHandlerFactory DropHandlerFactory => new CalculatedMemberDropHandlerFactory(this);

        public override void ApplyDesignerQueryToBaseQuery()
        {
            base.ApplyDesignerQueryToBaseQuery();
            UpdateResource();
        }

        public Guid CalculatedMemberInstanceGuid
        {
            // With no CalculatedMemberQuery in place, a new Guid is produced on every read, so two
            // reads give different values.
            get { return CalcMemberQuery?.CalcMemberInstanceGuid ?? Guid.NewGuid(); }
        }

        /// <summary>
        /// Plain cast of Query: it is null when Query is null, and it throws InvalidCastException
        /// when Query is another MdxQuery type, such as an AnalysisQuery.
        /// </summary>
        public CalculatedMemberQuery CalcMemberQuery => (CalculatedMemberQuery)Query;

        public CalculatedMemberQueryPlaceholderHelper(IStatePocket statePocket, ICubeConnectionInfo connection,
            TemplateInstanceStackController tiesController, IDictionary<Guid, int> placeholderSizes)
            : base(new AnalysisQuery(), statePocket, connection, tiesController, placeholderSizes)
        {
            // Replaces the AnalysisQuery given to the base with a CalculatedMemberQuery built from
            // the resource, so CalcMemberQuery and the query casts in the static helpers below
            // succeed.
            Query = CalculatedMemberQuery.Create(ResourceInstance);
        }

        public CalculatedMemberQueryPlaceholderHelper(IStatePocket statePocket)
            : base(statePocket)
        {}

        public FormulaQueryPlaceholder AddFormulaQueryPlaceholder(QueryPlaceholder queryPlaceholder)
        {
            return AddFormulaQueryPlaceholder(queryPlaceholder, FieldType.Calculated, GetFormulaComponentDataSource);
        }

        public DrillthroughOverrideSetQueryPlaceholder AddDrillthroughOverrideSetQueryPlaceholder(
            QueryPlaceholder queryPlaceholder)
        {
            queryPlaceholder.SecondaryTemplate = SystemResources.InsertFunction;
            // The data source and both add delegates all target the query's
            // DrillthroughOverrideSet rather than the axes of a cell set.
            DrillthroughOverrideSetQueryPlaceholder queryPartQueryPlaceholder = new DrillthroughOverrideSetQueryPlaceholder(
                queryPlaceholder,
                GetDrillthroughOverrideSetDataSource,
                DrillthroughOverrideSetListAddSet,
                DrillthroughOverrideSetListAddSets,
                InlineTemplateType.CustomSetOnly);
            AddQueryPlaceholder(queryPartQueryPlaceholder, true);
            return queryPartQueryPlaceholder;
        }

        private static SetList GetDrillthroughOverrideSetDataSource(MdxQuery query)
        {
            return ((CalculatedMemberQuery)query).DrillthroughOverrideSet;
        }

        private static AddSet DrillthroughOverrideSetListAddSet(PlaceholderHelper helper,
            GarmeFen.Resources.Query.QueryBuilders.QueryBuilder queryBuilder)
        {
            // The query is read from the builder each time the delegate runs, and the single set
            // is inserted at the given index into that query's DrillthroughOverrideSet; the
            // builder's query must be a CalculatedMemberQuery.
            return (set, index) =>
                queryBuilder.AddToSetList(((CalculatedMemberQuery)queryBuilder.Query).DrillthroughOverrideSet, set,
                    index);
        }

        private static AddSets DrillthroughOverrideSetListAddSets(PlaceholderHelper helper,
            GarmeFen.Resources.Query.QueryBuilders.QueryBuilder queryBuilder)
        {
            // Same as the single-set delegate, but a sequence of sets is inserted starting at the
            // given index.
            return (sets, index) =>
                queryBuilder.AddToSetList(((CalculatedMemberQuery)queryBuilder.Query).DrillthroughOverrideSet, sets, index);
        }

        public QueryPartQueryPlaceholder AddParentQueryPlaceholder(QueryPlaceholder queryPlaceholder)
        {
            // The parent placeholder reads and writes ResourceInstance.ParentSetComponent through
            // GetParent and AssignParent.
            return AddQueryPartQueryPlaceholder(queryPlaceholder, FieldType.Calculated, GetParent, AssignParent);
        }

        public QueryPartQueryPlaceholder AddMeasureGroupQueryPlaceholder(QueryPlaceholder queryPlaceholder)
        {
            return AddQueryPartQueryPlaceholder(queryPlaceholder, FieldType.MeasureGroup, GetMeasureGroup, AssignMeasureGroup);
        }

        public QueryPartQueryPlaceholder AddCaptionQueryPlaceholder(QueryPlaceholder queryPlaceholder)
        {
            queryPlaceholder.SecondaryTemplate = SystemResources.InsertFunction;
            return AddQueryPartQueryPlaceholder(queryPlaceholder, FieldType.SetProperty, GetCaption, AssignCaption);
        }

        protected override QueryModificationResult TypedDropOnBin(TypedQueryPlaceholder placeholder, IEnumerable<Guid> tabIds)
        {
            // The checks run in the order parent, measure group, caption. The first field whose
            // Guid equals the dropped tab id is cleared and the source tabs are removed, and only
            // when none matches does the base class handle the drop.
            if(ResourceInstance.ParentSetComponent != null &&
                ResourceInstance.ParentSetComponent.HasValue &&
                ResourceInstance.ParentSetComponent.Value.Guid == tabIds.SingleOrDefaultIfMore())
            {
                // Only the wrapper's Value is cleared; the ParentSetComponent wrapper object
                // itself stays in place, as it does in AssignParent.
                ResourceInstance.ParentSetComponent.Value = null;
                return new QueryModificationResult { RemoveSourceTabs = true };
            }

            if(ResourceInstance.MeasureGroup != null && ResourceInstance.MeasureGroup.Guid == tabIds.SingleOrDefaultIfMore())
            {
                ResourceInstance.MeasureGroup = null;
                return new QueryModificationResult { RemoveSourceTabs = true };
            }

            if (ResourceInstance.Caption.HasValue && ResourceInstance.Caption.Value.Guid == tabIds.SingleOrDefaultIfMore())
            {
                ResourceInstance.Caption.Value = null;
                return new QueryModificationResult { RemoveSourceTabs = true };
            }

            return base.TypedDropOnBin(placeholder, tabIds);
        }

        protected override ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            // UpdateResource must run first because it reads the formula through the instance's
            // current CalculatedMemberResource. The next line then repoints that instance at
            // ResourceInstance, so the query part and the edited resource match before the base
            // builds the response.
            UpdateResource();
            ((PelvazoCalculatedMemberInstance)Query.FindQueryPart(CalculatedMemberInstanceGuid)).CalculatedMemberResource = new ResourceReference<PelvazoCalculatedMember>(ResourceInstance);
            return base.BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }
        
        public void UpdateResource()
        {
            // The formula comes from the resource that the query's calculated member instance
            // refers to, while the drillthrough set and the caption come from the
            // CalculatedMemberQuery itself.
            ResourceInstance.Formula = GetFormulaMember(Query).Formula;
            ResourceInstance.DrillthroughOverrideSet = CalcMemberQuery.DrillthroughOverrideSet;
            ResourceInstance.Caption = CalcMemberQuery.Caption;
        }

        public static FormulaMember GetFormulaMember(MdxQuery query)
        {
            // Looks up the PelvazoCalculatedMemberInstance by the query's instance Guid and wraps
            // a new FormulaMember around its resource's Formula. The casts throw if query is not a
            // CalculatedMemberQuery or if the part found is of another type.
            var instanceGuid = ((CalculatedMemberQuery)query).CalcMemberInstanceGuid;
            return new FormulaMember(
                ((PelvazoCalculatedMemberInstance)query.FindQueryPart(instanceGuid)).CalculatedMemberResource.ResourceForWrite.Formula);
        }

        private static FormulaMember GetFormulaComponentDataSource(MdxQuery query)
        {
            return GetFormulaMember(query);
        }

        private static ISetComponent GetParent(PlaceholderHelper helper, MdxQuery query)
        {
            // Returns null when no parent wrapper exists, and the wrapper's Value otherwise.
            return ((CalculatedMemberQueryPlaceholderHelper)helper).ResourceInstance.ParentSetComponent?.Value;
        }

        private static void AssignParent(PlaceholderHelper helper, IQueryPart queryPart)
        {
            var resourceInstance = ((CalculatedMemberQueryPlaceholderHelper)helper).ResourceInstance;

            // A null part clears only the wrapper's Value and never creates a wrapper.
            if (queryPart == null)
            {
                if (resourceInstance.ParentSetComponent != null)
                    resourceInstance.ParentSetComponent.Value = null;
                return;
            }

            // While a measure group is set, the parent must be a Hierarchy whose first
            // dimensionality entry is "[Measures]". A Member, or even the [Measures] Dimension
            // itself, is rejected here before the branches below are reached.
            if (resourceInstance.MeasureGroup != null)
            {
                if (!(queryPart is Hierarchy) || queryPart.Dimensionality.First() != "[Measures]")
                    throw new LocalizedException("Invalid query part dropped on calculated member parent placeholder", CalculatedMemberText.Error_MeasureGroupForMeasuresOnly, Pelvazo.Query.QueryText.Error_Query);
            }

            var queryDimension = queryPart as Dimension;
            // The [Measures] dimension is stored as it is, with the wrapper created on first use.
            // Members, hierarchies and dimension attributes take the next branch, and any other
            // part type throws.
            if(queryDimension != null && queryDimension.UniqueName == "[Measures]")
            {
                resourceInstance.ParentSetComponent = resourceInstance.ParentSetComponent ?? new Pelvazo.Serialization.SerializableUnknownType<ISetComponent>();
                resourceInstance.ParentSetComponent.Value = (ISetComponent)queryPart;
            }
            else if (queryPart is Member || queryPart is Hierarchy || queryPart is DimensionAttribute || queryPart == null)
            {
                resourceInstance.ParentSetComponent = resourceInstance.ParentSetComponent ?? new Pelvazo.Serialization.SerializableUnknownType<ISetComponent>();
                resourceInstance.ParentSetComponent.Value = (ISetComponent)queryPart;
            }
            else
                throw new LocalizedException("Invalid query part dropped on calculated member parent placeholder", CalculatedMemberText.Error_HierarchyAndMemberOnlyAsParents, Pelvazo.Query.QueryText.Error_Query);
        }

        private static MeasureGroup GetMeasureGroup(PlaceholderHelper helper, MdxQuery query)
        {
            return ((CalculatedMemberQueryPlaceholderHelper)helper).ResourceInstance.MeasureGroup;
        }

        private static void AssignMeasureGroup(PlaceholderHelper helper, IQueryPart queryPart)
        {
            var resourceInstance = ((CalculatedMemberQueryPlaceholderHelper)helper).ResourceInstance;
            // Mirrors the rule in AssignParent: a measure group can be set only while the parent
            // is empty or is a Hierarchy of "[Measures]". For example, a Member parent makes this
            // throw even when it belongs to [Measures], since only a Hierarchy passes.
            if (resourceInstance.ParentSetComponent != null && resourceInstance.ParentSetComponent.HasValue &&
                (!(resourceInstance.ParentSetComponent.Value is Hierarchy) || resourceInstance.ParentSetComponent.Value.Dimensionality.First() != "[Measures]"))
                throw new LocalizedException("Invalid query part dropped on measure group placeholder", CalculatedMemberText.Error_MeasureGroupForMeasuresOnly, Pelvazo.Query.QueryText.Error_Query);
            ((CalculatedMemberQueryPlaceholderHelper)helper).ResourceInstance.MeasureGroup = queryPart as MeasureGroup;
        }

        private static IMember GetCaption(PlaceholderHelper helper, MdxQuery query)
        {
            // Returns the member inside the Caption wrapper that AssignCaption fills.
            return ((CalculatedMemberQueryPlaceholderHelper)helper).ResourceInstance.Caption.Value;
        }

        private static void AssignCaption(PlaceholderHelper helper, IQueryPart queryPart)
        {
            var resourceInstance = ((CalculatedMemberQueryPlaceholderHelper)helper).ResourceInstance;
            // Only an IMember replaces the caption; null or any other part leaves it unchanged, so
            // this assigner never clears it, and clearing happens only through TypedDropOnBin.
            var member = queryPart as IMember;
            if(member != null)
            {
                resourceInstance.Caption.Value = member;
            }
        }

        public override TypedQueryPlaceholder FindPlaceholderContainingQueryPart(Guid queryPartId)
        {
            // The search order is: query-part placeholders whose current part has the Guid, then
            // formula placeholders, then drillthrough override set placeholders. SingleOrDefault
            // throws if two placeholders of one kind match, and null is returned when none does.
            var qpQueryPlaceholder = QueryPlaceholders
                .OfType<QueryPartQueryPlaceholder>()
                .SingleOrDefault(qpqp =>
                    {
                        var qp = qpqp.GetQueryPart(this, Query);
                        return qp != null && qp.Guid == queryPartId;
                    });

            if (qpQueryPlaceholder != null)
            {
                return qpQueryPlaceholder;
            }

            Predicate<IQueryPart> matchesGuid = qp => qp.Guid == queryPartId;
            // Recursion stops at the matching part itself and at parts flagged by
            // QueryPartTraversal.DoNotRecurseOnMissingResource, so the search does not descend
            // below a hit.
            Predicate<IQueryPart> doNotRecurse = qp => matchesGuid(qp) || QueryPartTraversal.DoNotRecurseOnMissingResource(qp);

            var fxQueryPlaceholder = (TypedQueryPlaceholder)
                QueryPlaceholders
                .OfType<FormulaQueryPlaceholder>()
                .SingleOrDefault(fqp => fqp.GetFormulaComponentDataSource(Query)
                .RecurseOnQueryPart(matchesGuid, doNotRecurseOnPredicate: doNotRecurse).Any());

            if(fxQueryPlaceholder == null)
            {
                fxQueryPlaceholder = (TypedQueryPlaceholder)
                    QueryPlaceholders
                    .OfType<DrillthroughOverrideSetQueryPlaceholder>()
                    .SingleOrDefault(fqp => fqp.GetSetListDataSource(Query)
                    .RecurseOnQueryPart(matchesGuid, doNotRecurseOnPredicate: doNotRecurse).Any());
            }

            return fxQueryPlaceholder;
        }
    }
}
