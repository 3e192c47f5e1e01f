/*
 * Supplies a job's display state, its result, and optional start and end times.
 */
namespace ObmeDor.UICore.JobViewModels;

public interface IJobStateProvider
{
    JobStateViewModel State { get; }
    JobResultViewModel Result { get; }

    DateTime? StartTime { get; }
    DateTime? EndTime { get; }
}
