/*
 * A reference to one relationship by id within a provider. It exposes both the current and the
 * last known state and can resolve to an IRelationship.
 */
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipReference
	{
		RelationshipId RelationshipId { get; }

		bool IsValid { get; }
		
		IRelationshipProviderReference RelationshipProviderReference { get; }

		ILastKnownRelationshipState CurrentState { get; }

		
		IRelationship Resolve();
		
		IPipelineReference PrimaryKeyReference { get; }
		
		ILastKnownRelationshipState LastKnownState { get; }
	}
}
