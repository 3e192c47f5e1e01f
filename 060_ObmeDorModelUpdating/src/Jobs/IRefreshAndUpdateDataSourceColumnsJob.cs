/*
 * Combines the job contract with modified-pipeline reporting and exposes the
 * dependency-cycle-checking refresh job that performs the work.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.ModelUpdating.Jobs
{
    public interface IRefreshAndUpdateDataSourceColumnsJob : IJob, IModifiedPipelinesProvider
    {
        DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob DependencyCycleCheckingRefreshPipelinesAndUpdateSchemasJob { get; }
    }
}
