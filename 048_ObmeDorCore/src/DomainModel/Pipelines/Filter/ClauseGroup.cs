/*
 * Makes clause groups from an id and optional children, and merges any number of loader clause
 * groups into one new group with a fresh random id. The merged group gets the children of each
 * input's CloneNode() result, appended in input order.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    public static class ClauseGroup
    {
        public static ClauseGroup<TLeaf> CreateClauseGroup<TLeaf>(Guid id)
        {
            return new ClauseGroup<TLeaf>(id);
        }

        public static ClauseGroup<TLeaf> CreateClauseGroup<TLeaf>(Guid id, IEnumerable<IMutableFilterNode<TLeaf>> children)
        {
            return new ClauseGroup<TLeaf>(id, children);
        }

        /// <summary>
        /// The cast selects the sequence overload below; without it this call would resolve to
        /// itself.
        /// </summary>
        public static ClauseGroup<LoaderClause> CombineLoaderClauseGroups(params IMutableClauseGroup<LoaderClause>[] filterClauseGroups)
            => CombineLoaderClauseGroups((IEnumerable<IMutableClauseGroup<LoaderClause>>)filterClauseGroups);

        public static ClauseGroup<LoaderClause> CombineLoaderClauseGroups(IEnumerable<IMutableClauseGroup<LoaderClause>> filterClauseGroups)
        {
            var loaderClauseGroup = CreateClauseGroup<LoaderClause>(Guid.NewGuid());

            foreach (var loadedFilterClauseGroup in filterClauseGroups.NotNull())
            {
                // Order is kept: inputs holding [a, b] and [c] yield a group whose children come
                // from a, b, c in that order.
                loadedFilterClauseGroup.CloneNode().Children.ForEach(loaderClauseGroup.AddNode);
            }

            return loaderClauseGroup;
        }
    }
}
