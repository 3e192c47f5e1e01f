/*
 * A pipeline's list of reference relationship states. Entries are added as state objects and
 * removed by relationship id.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IReferenceRelationshipsState
	{
		IReadOnlyList<IReferenceRelationshipState> ReferenceRelationshipStates { get; }

		void AddReferenceRelationship(IReferenceRelationshipState relationship);

		void RemoveRelationship(RelationshipId relationshipId);
	}
}
