/*
 * Copies a relationship state from a source pipeline reference into a target pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipCopier
	{
		void CopyToPipeline(IPipelineReference sourcePipelineReference, IPipeline targetPipeline, IRelationshipState relationshipState);
	}
}
