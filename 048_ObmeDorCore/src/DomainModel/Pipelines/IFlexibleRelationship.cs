/*
 * Defines a relationship through a read-only root group of relationship clauses, and also exposes
 * its flexible relationship state.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IFlexibleRelationship : IRelationship
{
    IReadOnlyClauseGroup<IRelationshipClause> RootClauseGroup { get; }
    IFlexibleRelationshipState State { get; }
}
