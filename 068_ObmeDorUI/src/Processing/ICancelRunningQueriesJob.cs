using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Processing
{
    /// <summary>
    /// The job that cancels the queries still running against the current warehouse (<see cref="CancelRunningQueriesJob"/>).
    /// </summary>
    public interface ICancelRunningQueriesJob : IJob
    {
    }
}
