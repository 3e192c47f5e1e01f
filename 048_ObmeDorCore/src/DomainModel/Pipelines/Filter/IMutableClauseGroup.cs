/*
 * Describes a clause group whose operator, children and parent can be changed. The children and
 * parent use the mutable node and group types, so every edit stays within one mutable tree.
 * Adding, inserting before a given node, removing, ungrouping, replacing children and merging are
 * all exposed here.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    using System.Collections.Generic;

    public interface IMutableClauseGroup<TLeaf> :
        IMutableFilterNode<TLeaf>,
        IClauseGroup<TLeaf, IMutableFilterNode<TLeaf>, IMutableClauseGroup<TLeaf>>
    {
        void SetLogicalOperator(LogicalOperator value);

        void AddNode(IMutableFilterNode<TLeaf> node);

        void InsertNewNode(IMutableFilterNode<TLeaf> node, IMutableFilterNode<TLeaf> before);

        void InsertNode(IMutableFilterNode<TLeaf> node, IMutableFilterNode<TLeaf> before);

        void RemoveNode(IMutableFilterNode<TLeaf> node);

        void Ungroup();

        void SetChildren(IEnumerable<IMutableFilterNode<TLeaf>> clonedChildren);

        void Merge(IMutableClauseGroup<TLeaf> exParent);
    }
}
