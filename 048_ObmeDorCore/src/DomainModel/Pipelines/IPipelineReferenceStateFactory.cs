/*
 * Builds a pipeline reference state from a pipeline, from an existing reference, or from a bare
 * id.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineReferenceStateFactory
	{
		IPipelineReferenceState CreateReferenceState(IPipeline pipeline);

		IPipelineReferenceState CreateReferenceState(IPipelineReference pipelineReference);

		IPipelineReferenceState CreateReferenceState(DomainObjectId pipelineId);
	}
}
