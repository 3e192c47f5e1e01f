
/*
 * Pairs a dependency type with a pipeline reference. ViaHydration rebuilds one from a categorized
 * dependency: it keeps the type and passes the pipeline through the reference factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
    public record PipelineDependency(PipelineDependencyType DependencyType, IPipelineReference Pipeline)
    {
        public static PipelineDependency ViaHydration(CategorizedPipelineDependency dependency,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return new PipelineDependency(
                dependency.DependencyType,
                pipelineReferenceFactory.CreatePipelineReference(dependency.Pipeline));
        }
    }
}
