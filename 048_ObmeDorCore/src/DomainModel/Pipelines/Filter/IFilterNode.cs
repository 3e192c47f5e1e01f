/*
 * Base filter tree node with a Guid id. Its node and parent types are covariant, and the parent
 * type must be a clause group.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    using System;
    using Pelvazo.Collections.Trees;

    public interface IFilterNode<TLeaf, out TNode, out TParent> : IBiTreeNode<TNode, TParent>
        where TNode : ITreeNode<TNode>, IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        Guid Id { get; }
    }
}
