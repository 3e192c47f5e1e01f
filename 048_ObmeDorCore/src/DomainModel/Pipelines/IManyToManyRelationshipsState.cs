/*
 * Holds a read-only list of many-to-many relationship states, added as state and removed by
 * RelationshipId, like the cube and flexible variants.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IManyToManyRelationshipsState
{
    IReadOnlyList<IManyToManyRelationshipState> ManyToManyRelationshipStates { get; }
    void AddManyToManyRelationship(IManyToManyRelationshipState relationship);
    void RemoveRelationship(RelationshipId relationshipId);
}
