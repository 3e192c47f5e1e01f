/*
 * Turns a stored relationship state into an IRelationship.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipHydrater
	{
		IRelationship Hydrate(IRelationshipState state, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
	}
}
