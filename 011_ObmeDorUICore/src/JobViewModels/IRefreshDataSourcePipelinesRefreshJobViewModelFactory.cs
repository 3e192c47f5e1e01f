/*
 * Builds a tree node for a refresh job and formats its times with the given formatter.
 */
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UICore.JobViewModels;

public interface IRefreshDataSourcePipelinesRefreshJobViewModelFactory<in T>
{
    IJobViewModelTreeNode CreateViewModel(T job, ITimeFormatter timeFormatter);
}
