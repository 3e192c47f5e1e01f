/*
 * Builds a relationship provider reference from its stored state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipProviderReferenceHydrater
	{
		IRelationshipProviderReference Hydrate(IRelationshipProviderReferenceState state, IPipelineReferenceFactory pipelineReferenceFactory);
	}
}
