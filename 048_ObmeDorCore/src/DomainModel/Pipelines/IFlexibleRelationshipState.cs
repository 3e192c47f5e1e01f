/*
 * Stores a flexible relationship as relationship state whose root clause group is also in state
 * form, the counterpart of IFlexibleRelationship's read-only group.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IFlexibleRelationshipState : IRelationshipState
{
    IClauseGroupState<IRelationshipClauseState> RootClauseGroup { get; }
}
