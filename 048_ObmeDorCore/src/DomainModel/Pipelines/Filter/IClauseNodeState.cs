/*
 * Base state for any clause node, which is identified by a Guid id.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    using System;

    public interface IClauseNodeState<TLeaf>
        where TLeaf : IClauseNodeState<TLeaf>
    {
        Guid Id { get; }
    }
}
