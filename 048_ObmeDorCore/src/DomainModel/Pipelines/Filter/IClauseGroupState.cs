/*
 * Holds the editable state of a clause group, meaning its operator and its children. Nested group
 * states can be children, because every group state is also a node state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    using System.Collections.Generic;

    public interface IClauseGroupState<TLeaf> : IClauseNodeState<TLeaf>
        where TLeaf : IClauseNodeState<TLeaf>
    {
        LogicalOperator LogicalOperator { get; set; }
        IReadOnlyList<IClauseNodeState<TLeaf>> Children { get; set; }
    }
}
