/*
 * Builds a relationship reference from its stored state. Three collaborators are injected once.
 * The provider reference, the parent-pipeline judge and the pipeline reference factory change per
 * call. All of them are handed to the new RelationshipReference, which uses them later to hydrate
 * and resolve the relationship.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	using ObmeDor.Core.DomainModel.Pipelines.Filter;
	using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

	/// <summary>
	/// Hydrates a relationship into a reference
	/// </summary>
	[Autofac.AttributeExtensions.SingleInstanceAttribute( As = new[] { typeof(IRelationshipReferenceHydrater)} )]
	public class RelationshipReferenceHydrater : IRelationshipReferenceHydrater
	{
		#region Fields

		private readonly IRelationshipHydrater _relationshipHydrater;
		private readonly ILastKnownRelationshipStateGenerator _lastKnownRelationshipStateGenerator;
		// This is a concrete class, not an interface, so every reference built here shares this
		// one resolver instance.
		private readonly RelationshipReferenceResolver _relationshipReferenceResolver;

		#endregion

		#region Constructors

		public RelationshipReferenceHydrater(
			IRelationshipHydrater relationshipHydrater,
			ILastKnownRelationshipStateGenerator lastKnownRelationshipStateGenerator,
			RelationshipReferenceResolver relationshipReferenceResolver)
		{
			_relationshipHydrater = relationshipHydrater;
			_lastKnownRelationshipStateGenerator = lastKnownRelationshipStateGenerator;
			_relationshipReferenceResolver = relationshipReferenceResolver;
		}

		#endregion

		#region Methods

		public IRelationshipReference Hydrate(
			IRelationshipReferenceState state,
			IRelationshipProviderReference relationshipProviderReference,
			IIsParentPipelineJudge isParentPipelineJudge,
			IPipelineReferenceFactory pipelineReferenceFactory)
		{
			// Only constructs the reference; nothing is hydrated or resolved at this point.
			return new RelationshipReference(state, _relationshipHydrater, _lastKnownRelationshipStateGenerator, pipelineReferenceFactory,
				relationshipProviderReference, isParentPipelineJudge, _relationshipReferenceResolver);
		}

		#endregion
	}
}
