/*
 * Adds elapsed time to the job state provider for job groups.
 */
namespace ObmeDor.UICore.JobViewModels;

public interface IJobGroupStateProvider : IJobStateProvider
{
    TimeSpan ElapsedTime { get; }
}
