/*
 * Describes a filter node in a mutable tree, whose parent group can be reassigned through
 * SetParent.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    using Pelvazo.Collections.Trees;

    public interface IMutableFilterNode<TLeaf> : IFilterNode<TLeaf, IMutableFilterNode<TLeaf>, IMutableClauseGroup<TLeaf>>
    {
        void SetParent(IMutableClauseGroup<TLeaf> parent);
    }
}
