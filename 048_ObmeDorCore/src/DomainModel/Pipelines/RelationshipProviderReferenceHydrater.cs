/*
 * Builds a relationship provider reference from its stored state and the pipeline reference
 * factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{

	[Autofac.AttributeExtensions.SingleInstanceAttribute(As = new[] { typeof(IRelationshipProviderReferenceHydrater)})]
	public class RelationshipProviderReferenceHydrater : IRelationshipProviderReferenceHydrater
	{
		public IRelationshipProviderReference Hydrate(
			IRelationshipProviderReferenceState state,
			IPipelineReferenceFactory pipelineReferenceFactory)
		{
			// Does no work beyond construction.
			return new RelationshipProviderReference(state, pipelineReferenceFactory);
		}
	}
}
