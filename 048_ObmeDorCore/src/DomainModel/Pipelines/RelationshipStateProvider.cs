/*
 * Gives one view of the cube and flexible relationship states, which live in two separate injected
 * holders.
 */
namespace ObmeDor.Core.DomainModel.Pipelines 
{
	using System.Collections.Generic;

	public class RelationshipStateProvider : IRelationshipStateProvider
	{
		#region Fields

		private readonly ICubeRelationshipsState _cubeRelationshipsState;
		private readonly IFlexibleRelationshipsState _flexibleRelationshipsState;

		#endregion

		#region Constructors

		public RelationshipStateProvider(ICubeRelationshipsState cubeRelationshipsState, IFlexibleRelationshipsState flexibleRelationshipsState )
		{
			_cubeRelationshipsState = cubeRelationshipsState;
			_flexibleRelationshipsState = flexibleRelationshipsState;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Each read goes back to its holder, so callers always see the list the holder returns at
		/// that moment, with nothing cached here.
		/// </summary>
		public IReadOnlyList<ICubeRelationshipState> CubeRelationshipStates => _cubeRelationshipsState.CubeRelationshipStates;
		public IReadOnlyList<IFlexibleRelationshipState> FlexibleRelationshipStates => _flexibleRelationshipsState.FlexibleRelationshipStates;

		#endregion
	}
}
