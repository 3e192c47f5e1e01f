/*
 * Holds a pipeline's cube relationship states in insertion order.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class CubeRelationshipsState : ICubeRelationshipsState
    {
        public IReadOnlyList<ICubeRelationshipState> CubeRelationshipStates => _cubeRelationships;

        public void AddCubeRelationship(ICubeRelationshipState relationship)
        {
            // There is no duplicate check, so the same state or id can be added twice.
            _cubeRelationships.Add(relationship);
        }

        public void RemoveRelationship(RelationshipId relationshipId)
        {
            // Drops every state with that id, so duplicates are removed together.
            _cubeRelationships.RemoveAll(r => r.Id == relationshipId);
        }

        private readonly List<ICubeRelationshipState> _cubeRelationships = new();
    }
}
