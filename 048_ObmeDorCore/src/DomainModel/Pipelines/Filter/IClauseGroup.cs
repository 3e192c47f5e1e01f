/*
 * Marks a filter node that groups children under a logical operator. TParent must itself be a
 * TNode, so a group can sit inside another group.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    using Pelvazo.Collections.Trees;

    public interface IClauseGroup<TLeaf, out TNode, out TParent> : IFilterNode<TLeaf, TNode, TParent>
        where TNode : IFilterNode<TLeaf, TNode, TParent>, ITreeNode<TNode>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        LogicalOperator LogicalOperator { get; }
    }
}
