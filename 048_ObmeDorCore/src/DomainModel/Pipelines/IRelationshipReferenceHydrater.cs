/*
 * Builds a relationship reference from its stored state, the provider it belongs to, a
 * parent-pipeline judge and a pipeline reference factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipReferenceHydrater
	{
		IRelationshipReference Hydrate(
			IRelationshipReferenceState state,
			IRelationshipProviderReference relationshipProviderReference,
			IIsParentPipelineJudge isParentPipelineJudge,
			IPipelineReferenceFactory pipelineReferenceFactory);
	}
}
