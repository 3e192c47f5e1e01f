/*
 * Pairs a pipeline with its dependents, which are found through the supplied dependents lookup.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineWithDependentsFactory
	{
		PipelineWithDependents CreateForPipeline(IPipeline pipeline, IPipelineDependentsLookup pipelineDependentsLookup);
	}
}
