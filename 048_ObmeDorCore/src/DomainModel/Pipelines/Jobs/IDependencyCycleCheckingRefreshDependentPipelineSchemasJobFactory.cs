/*
 * Creates the cycle-checking job that refreshes dependent pipeline schemas, using a provider of
 * modified pipelines.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IDependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory
    {
        DependencyCycleCheckingRefreshDependencyPipelineSchemasJob CreateJob(IModifiedPipelinesProvider modifiedPipelinesProvider);
    }
}
