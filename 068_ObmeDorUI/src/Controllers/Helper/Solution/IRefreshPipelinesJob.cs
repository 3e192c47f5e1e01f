/*
 * A job that exposes its sub-jobs: primary data source refresh, loader input schema refresh, two
 * dependent-pipeline schema refresh passes, a configuration refresh, picklist member loading and
 * saving changes.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface IRefreshPipelinesJob : IJob
    {
        RefreshDataSourceJob RefreshPrimaryDataSourceJob { get; }
        RefreshFromDataSourceLoaderInputSchemaJob RefreshFromDataSourceLoaderInputSchemasJob { get; }
        DependencyCycleCheckingRefreshDependencyPipelineSchemasJob FirstPassRefreshDependentPipelineSchemasJob { get; }
        DependencyCycleCheckingRefreshPipelinesConfigurationJob RefreshPipelinesConfigurationJob { get; }
        /// <summary>
        /// Shares its type with FirstPassRefreshDependentPipelineSchemasJob but is a separate
        /// property, so the two passes are distinct jobs.
        /// </summary>
        DependencyCycleCheckingRefreshDependencyPipelineSchemasJob SecondPassRefreshDependentPipelineSchemasJob { get; }
        ILoadPicklistMembersJobGroup LoadPicklistMembersJobGroup { get; }
        SaveChangesJob SaveChangesJob { get; }
    }
}
