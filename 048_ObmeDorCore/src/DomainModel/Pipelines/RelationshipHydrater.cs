/*
 * Turns a stored relationship state into a live relationship by choosing the hydrater for its
 * kind. Cube states go to the cube hydrater. Flexible states go to the flexible hydrater. Only the
 * flexible hydrater receives the parent-pipeline judge.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

	/// <summary>
	/// Hydrates a relationship
	/// </summary>
	[Autofac.AttributeExtensions.SingleInstanceAttribute(As = new[] { typeof(IRelationshipHydrater)})]
	public class RelationshipHydrater : IRelationshipHydrater
	{
		#region Fields

		private readonly ICubeRelationshipHydrater _cubeRelationshipHydrater;
		private readonly IFlexibleRelationshipHydrater _flexibleRelationshipHydrater;

		#endregion

		#region Constructors

		public RelationshipHydrater(
			ICubeRelationshipHydrater cubeRelationshipHydrater,
			IFlexibleRelationshipHydrater flexibleRelationshipHydrater)
		{
			_cubeRelationshipHydrater = cubeRelationshipHydrater;
			_flexibleRelationshipHydrater = flexibleRelationshipHydrater;
		}

		#endregion

		#region Methods

		// Match picks exactly one branch, so each state is built by one hydrater only. The
		// pipeline reference factory is passed to both branches.
		public IRelationship Hydrate(IRelationshipState state, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory)
		{
			return state.Match<IRelationship>(
				cube => _cubeRelationshipHydrater.Hydrate(cube, pipelineReferenceFactory),
				flex => _flexibleRelationshipHydrater.Hydrate(flex, isParentPipelineJudge, pipelineReferenceFactory)
			);
		}

		#endregion
	}
}
