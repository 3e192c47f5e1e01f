/*
 * Stores a relationship's id together with a snapshot of its last known shape. The snapshot
 * depends on the kind of relationship: cube or flexible.
 */
namespace ObmeDor.Core.DomainModel.Pipelines 
{
	using System.Linq;
	using ObmeDor.Core.DomainModel.Pipelines.Filter;
	using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

	public partial class RelationshipReferenceState : IRelationshipReferenceState
	{
		#region Constructors

		/// <summary>
		/// The static snapshot is taken before the chained constructor runs, and it is then stored
		/// with the relationship's id.
		/// </summary>
		public RelationshipReferenceState(IRelationshipState relationship) : this(relationship.Id, GenerateLastKnownState(relationship))
		{
		}

		/// <summary>
		/// Match picks the cube or the flexible snapshot builder by the state's kind.
		/// </summary>
		private static ILastKnownRelationshipState GenerateLastKnownState(IRelationshipState relationship)
		{
			return relationship.Match(
				(ICubeRelationshipState lookup) => LastKnownCubeRelationshipState(lookup),
				(IFlexibleRelationshipState flex) => LastKnownFlexibleRelationshipState(flex));
		}

		private static ILastKnownRelationshipState LastKnownCubeRelationshipState(ICubeRelationshipState cubeRelationshipState)
		{
			// ToList fixes the mapping list now, so mappings added to the state later are missing
			// from the snapshot. A null Name gives a null name.
			return new LastKnownCubeRelationshipState(cubeRelationshipState.PrimaryKeyReferenceState,cubeRelationshipState.Name?.DefaultCultureValue,
				cubeRelationshipState.Mappings.Select(m => new LastKnownMappingState(m)).ToList());
		}

		private static ILastKnownRelationshipState LastKnownFlexibleRelationshipState(IFlexibleRelationshipState flexibleRelationshipState)
		{
			// The root clause group is passed as it stands; a null Name again gives a null name.
			return new LastKnownFlexibleRelationshipState(
				flexibleRelationshipState.PrimaryKeyReferenceState,
				flexibleRelationshipState.Name?.DefaultCultureValue,
				flexibleRelationshipState.RootClauseGroup);
		}

		public RelationshipId RelationshipId { get; set; }
		public ILastKnownRelationshipState LastKnownState { get; set; }

		#endregion
	}
}
