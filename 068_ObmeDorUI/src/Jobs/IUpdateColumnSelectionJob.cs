using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The job that applies a change of a pipeline's column selection (<see cref="UpdateColumnSelectionJob"/>).
    /// </summary>
    public interface IUpdateColumnSelectionJob : IJob
    {
    }
}
