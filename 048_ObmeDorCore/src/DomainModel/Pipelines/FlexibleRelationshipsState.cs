/*
 * Keeps a mutable list of flexible relationships and exposes the same list through a read-only
 * view.
 */
using NodaTime;
using System.Collections.Generic;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class FlexibleRelationshipsState : IFlexibleRelationshipsState
    {
        private readonly List<IFlexibleRelationshipState> _flexibleRelationships = new List<IFlexibleRelationshipState>();
        public IReadOnlyList<IFlexibleRelationshipState> FlexibleRelationshipStates => _flexibleRelationships;

        public void AddFlexibleRelationship(IFlexibleRelationshipState relationship)
        {
            _flexibleRelationships.Add(relationship);
        }

        public void RemoveRelationship(RelationshipId relationshipId)
        {
            // RemoveAll drops every entry with this id, so duplicates all go, and an unknown id
            // does nothing.
            _flexibleRelationships.RemoveAll(r => r.Id == relationshipId);
        }
    }
}
