/*
 * Holds a read-only list of flexible relationship states, added as state and removed by
 * RelationshipId, the same shape as the cube and many-to-many variants.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IFlexibleRelationshipsState
{
    IReadOnlyList<IFlexibleRelationshipState> FlexibleRelationshipStates { get; }
    void AddFlexibleRelationship(IFlexibleRelationshipState relationship);
    void RemoveRelationship(RelationshipId relationshipId);
}
