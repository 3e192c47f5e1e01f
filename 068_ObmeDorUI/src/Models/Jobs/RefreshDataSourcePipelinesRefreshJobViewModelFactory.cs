/*
 * Registered as a single shared instance for the refresh-job factory interface closed over the
 * dependency-cycle-checking schema refresh job. It turns such a job into a pipeline schema refresh
 * view model using the given time formatter.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Models.Jobs.Solution;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [SingleInstance(As = new[] { typeof(IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob>) })]
    public class RefreshDataSourcePipelinesRefreshJobViewModelFactory : IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob>
    {
        public IJobViewModelTreeNode CreateViewModel(DependencyCycleCheckingRefreshPipelinesSchemasJob job, ITimeFormatter timeFormatter)
        {
            return new RefreshPipelinesSchemasJobViewModel(job, timeFormatter);
        }
    }
}
