/*
 * Builds AddGroupOptions for a set of node ids inside a filter tree, with one overload for
 * read-only trees and one for mutable trees. In both overloads, TLeaf must be a reference type
 * that is itself a node of the same tree kind.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    using System;
    using System.Collections.Generic;

    public interface IAddGroupOptionsFactory
    {
        AddGroupOptions CreateAddGroupOptions<TLeaf>(
            IEnumerable<Guid> nodeIds,
            IReadOnlyFilterNode<TLeaf> rootClauseGroup)
            where TLeaf : class, IReadOnlyFilterNode<TLeaf>;

        AddGroupOptions CreateAddGroupOptions<TLeaf>(
            IEnumerable<Guid> nodeIds,
            IMutableFilterNode<TLeaf> rootClauseGroup)
            where TLeaf : class, IMutableFilterNode<TLeaf>;
    }
}
