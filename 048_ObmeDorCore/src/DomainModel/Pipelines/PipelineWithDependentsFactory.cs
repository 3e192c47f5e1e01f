/*
 * Creates PipelineWithDependents wrappers and passes itself in, so each wrapper can create its
 * dependents with the same lookup.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PipelineWithDependentsFactory : IPipelineWithDependentsFactory
    {
        public PipelineWithDependents CreateForPipeline(IPipeline pipeline, IPipelineDependentsLookup pipelineDependentsLookup) =>
            new PipelineWithDependents(pipeline, pipelineDependentsLookup, this);
    }
}
