/*
 * Exposes an MDX query's query parts and external filter providers, with lookup by id, recursive
 * traversal, opposite-axis checks, dimensionality refresh and replacement of one query part by
 * another against a cube connection.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;

namespace Pelvazo.Query
{
    public interface IMdxQuery
    {
        IQueryPart FindQueryPart(Guid id, bool ignoreMissingResources = false);
        IEnumerable<IQueryPart> QueryParts { get; }
        ICollection<IFilterProvider> ExternalFilterProviders { get; }
        /// <summary>
        /// Recursive walk over the query parts, steered by a match predicate, list and node
        /// callbacks, and a predicate naming parts not to recurse into; it returns a list of query
        /// parts.
        /// </summary>
        List<IQueryPart> RecurseOnQuery(
            Predicate<IQueryPart> findPredicate,
            ProcessList processList,
            PreTraverseProcessNode preTraverseProcessNode,
            PostTraverseProcessNode postTraverseProcessNode,
            Predicate<IQueryPart> doNotRecurseOnPredicate);
        bool QueryPartReferencesOppositeAxis(IQueryPart queryPart);
        void TryRefreshDimensionalityIfUnbroken(GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo connection);
        IEnumerable<IQueryPart> ReplaceQueryPart(IQueryPart queryPart, IQueryPart replaceWithQueryPart, GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo connection);
    }
}
