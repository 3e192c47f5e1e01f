/*
 * Builds the root view model tree for a refresh-then-save pipelines job. A factory supplied by the
 * caller renders the inner refresh job, and the time formatter handles display.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UICore.JobViewModels;

public interface IRefreshDataSourcePipelinesJobViewModelFactory
{
    IJobViewModelTreeRootNode CreateViewModel<T>(IRefreshDataSourcePipelinesJob<T> job, IRefreshDataSourcePipelinesRefreshJobViewModelFactory<T> refreshJobViewModelFactory, ITimeFormatter timeFormatter)
        where T : IJob, IModifiedPipelinesProvider;
}
