/*
 * Treats two relationship references, or two reference states, as equivalent when their last-known
 * primary keys share an id and their relationship ids are equal. The primary-key check runs first
 * and short-circuits.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public static class RelationshipReferenceExtensions
	{
		public static bool AreEquivalent(this IRelationshipReference first, IRelationshipReference second)
		{
			return first.LastKnownState.PrimaryKey.Id == second.LastKnownState.PrimaryKey.Id &&
					first.RelationshipId == second.RelationshipId;
		}

		public static bool AreEquivalent(this IRelationshipReferenceState first, IRelationshipReferenceState second)
		{
			return first.LastKnownState.PrimaryKey.Id == second.LastKnownState.PrimaryKey.Id &&
					first.RelationshipId == second.RelationshipId;
		}
	}
}
