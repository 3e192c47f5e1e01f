using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The job that sets the first column selection of new pipelines (<see cref="SetInitialColumnSelectionJob"/>).
    /// </summary>
    public interface ISetInitialColumnSelectionJob : IJob
    {
    }
}
