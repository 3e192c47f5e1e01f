/*
 * Holds a read-only list of cube relationship states, added as state and removed by
 * RelationshipId; the flexible and many-to-many variants share this shape.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ICubeRelationshipsState
{
    IReadOnlyList<ICubeRelationshipState> CubeRelationshipStates { get; }
    void AddCubeRelationship(ICubeRelationshipState relationship);
    void RemoveRelationship(RelationshipId relationshipId);
}
