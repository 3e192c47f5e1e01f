/*
 * Stored form of a relationship reference: its id and its last known state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipReferenceState
	{
		RelationshipId RelationshipId { get; set; }
		
		ILastKnownRelationshipState LastKnownState { get; set; }
	}
}
