/*
 * Lets a query designer edit a named set resource. The set list is shown as the rows axis of an
 * AnalysisQuery and is copied back into the resource by UpdateResource, both after the base
 * applies the designer query and before each design response. The parent hierarchy lives only on
 * the resource and is read and written through a single query-part placeholder, and dropping the
 * parent's tab on the bin clears it.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Presentation;
using Pelvazo.Cryptography;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets;
using Pelvazo.Collections;
using System.Collections.Generic;

namespace GarmeFen.Portal.Controls
{
    public class NamedSetQueryPlaceholderHelper : CellSetQueryPlaceholderHelper
    {
        private PelvazoNamedSet ResourceInstance => (PelvazoNamedSet)ResourceReference.ResourceForWrite;

        public NamedSetQueryPlaceholderHelper(IResourceReference namedSet, IStatePocket statePocket, TemplateInstanceStackController tiesController, IDictionary<Guid, int> placeholderSizes)
            : base(new AnalysisQuery(), statePocket, ((OlapResource)(PelvazoNamedSet)namedSet.ResourceForWrite).Connection, tiesController, placeholderSizes)
        {
            // Compares the type name rather than the type, so any reference whose ResourceTypeName
            // differs from PelvazoNamedSet's type name is rejected with ArgumentException.
            if (namedSet.ResourceTypeName != typeof(PelvazoNamedSet).Name)
                throw new ArgumentException("The resourceReference is not a namedSet resource.", nameof(namedSet));
            ResourceReference = namedSet;
            // The rows axis starts from the resource's SetList, and UpdateResource later writes
            // AnalysisQuery.RowsAxis.Sets back into it.
            Query = AnalysisQuery.CreateRowsQuery(ResourceInstance.SetList);
            Connection = ((OlapResource)ResourceInstance).Connection;
        }

        public NamedSetQueryPlaceholderHelper(IStatePocket statePocket)
            : base(statePocket)
        { }

        public QueryPartQueryPlaceholder AddQueryPartQueryPlaceholder(QueryPlaceholder placeholder)
        {
            return AddQueryPartQueryPlaceholder(placeholder, FieldType.Default, GetQueryPart, AssignQueryPart);
        }

        protected override QueryModificationResult TypedDropOnBin(TypedQueryPlaceholder placeholder, IEnumerable<Guid> tabIds)
        {
            // When the single dropped tab id equals the parent hierarchy's Guid, the whole
            // ParentHierarchy wrapper is set to null and the source tabs are removed; any other
            // drop goes to the base class.
            if (ResourceInstance != null &&
                ResourceInstance.ParentHierarchy != null && 
                ResourceInstance.ParentHierarchy.HasValue && 
                ResourceInstance.ParentHierarchy.Value.Guid == tabIds.SingleOrDefaultIfMore())
            {
                ResourceInstance.ParentHierarchy = null;
                return new QueryModificationResult { RemoveSourceTabs = true };
            }

            return base.TypedDropOnBin(placeholder, tabIds);
        }

        protected override ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            UpdateResource();
            return base.BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }

        public override void ApplyDesignerQueryToBaseQuery()
        {
            base.ApplyDesignerQueryToBaseQuery();
            UpdateResource();
        }

        private void UpdateResource()
        {
            // Assigns the rows axis sets to the resource, so whatever the designer has placed on
            // rows becomes the named set's list.
            ResourceInstance.SetList = AnalysisQuery.RowsAxis.Sets;
        }

        private static IHierarchy GetQueryPart(PlaceholderHelper helper, MdxQuery query)
        {
            var parent = ((NamedSetQueryPlaceholderHelper)helper).ResourceInstance.ParentHierarchy;
            if(parent == null)
            {
                return null;
            }
            else
            {
                return parent.Value;
            }
        }
        
        private static void AssignQueryPart(PlaceholderHelper helper, IQueryPart queryPart)
        {
            var queryHelper = (NamedSetQueryPlaceholderHelper)helper;

            if(queryPart == null)
            {
                // A null part removes the parent entirely instead of emptying a wrapper.
                queryHelper.ResourceInstance.ParentHierarchy = null;
            }
            else
            {
                var queryHierarchy = queryPart as Hierarchy;
                if(queryHierarchy == null)
                {
                    // Besides a Hierarchy, only the [Measures] dimension is accepted, and it is
                    // turned into a new Hierarchy("[Measures]") because ParentHierarchy holds a
                    // hierarchy. Every other part, members included, throws.
                    var queryDimension = queryPart as Dimension;
                    if(queryDimension == null || queryDimension.UniqueName != "[Measures]")
                        throw new LocalizedException("Invalid query part dropped on named set parent placeholder", NamedSetText.Error_HierarchyOnlyAsParents, Pelvazo.Query.QueryText.Error_Query);
                    queryHierarchy = new Hierarchy("[Measures]");
                }
                queryHelper.ResourceInstance.ParentHierarchy = queryHierarchy;
            }
        }

        public override TypedQueryPlaceholder FindPlaceholderContainingQueryPart(Guid queryPartId)
        {
            // A query-part placeholder whose current part carries the Guid is checked first, and
            // then any set list placeholder whose tree contains that part. More than one match of
            // a kind throws, and no match returns null.
            var qpQueryPlaceholder = QueryPlaceholders
                .OfType<QueryPartQueryPlaceholder>()
                .SingleOrDefault(qpqp =>
                    {
                        var qp = qpqp.GetQueryPart(this, Query);
                        return qp != null && qp.Guid == queryPartId;
                    });
            
            if(qpQueryPlaceholder != null)
            {
                return qpQueryPlaceholder;
            }

            Predicate<IQueryPart> matchesGuid = qp => qp.Guid == queryPartId;
            // Recursion stops at the matching part and at parts flagged by
            // QueryPartTraversal.DoNotRecurseOnMissingResource.
            Predicate<IQueryPart> doNotRecurse = qp => matchesGuid(qp) || QueryPartTraversal.DoNotRecurseOnMissingResource(qp);

            return QueryPlaceholders
                .OfType<SetListQueryPlaceholder>()
                .SingleOrDefault(slqp =>
                    slqp.GetSetListDataSource(Query).RecurseOnQueryPart(matchesGuid, doNotRecurseOnPredicate: doNotRecurse).Any());
        }
    }
}
