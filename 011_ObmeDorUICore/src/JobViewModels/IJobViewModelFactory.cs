/*
 * Builds a job view model tree node from a job of type TJob.
 */
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore.JobViewModels;

public interface IJobViewModelFactory<in TJob> where TJob : IJob
{
    IJobViewModelTreeNode CreateJobViewModel(TJob job);
}
