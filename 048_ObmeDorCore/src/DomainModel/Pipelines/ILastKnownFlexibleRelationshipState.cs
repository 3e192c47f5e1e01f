/*
 * Adds the root clause group, kept in state form, to the last known relationship state for
 * flexible relationships.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILastKnownFlexibleRelationshipState : ILastKnownRelationshipState
{
    IClauseGroupState<IRelationshipClauseState> RootClauseGroup { get; }
}
