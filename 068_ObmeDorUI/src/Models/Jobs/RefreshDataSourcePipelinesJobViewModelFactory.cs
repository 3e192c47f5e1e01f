/*
 * Registered as a single shared instance for its interface, this factory creates the tree root
 * view model for a data-source pipeline refresh. It passes the job, the factory for the refresh
 * sub-job's view model and the time formatter straight through.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [SingleInstance(As=new[] { typeof(IRefreshDataSourcePipelinesJobViewModelFactory) })]
    public class RefreshDataSourcePipelinesJobViewModelFactory : IRefreshDataSourcePipelinesJobViewModelFactory
    {
        public IJobViewModelTreeRootNode CreateViewModel<TRefreshJob>(IRefreshDataSourcePipelinesJob<TRefreshJob> job, IRefreshDataSourcePipelinesRefreshJobViewModelFactory<TRefreshJob> refreshJobViewModelFactory, ITimeFormatter timeFormatter) where TRefreshJob : ObmeDor.Core.Jobs.IJob, IModifiedPipelinesProvider
        {
            return new RefreshDataSourcePipelinesJobViewModel<TRefreshJob>(job, refreshJobViewModelFactory, timeFormatter);
        }
    }
}
