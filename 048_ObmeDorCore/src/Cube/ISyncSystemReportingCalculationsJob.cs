using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Cube
{
    /// <summary>
    /// The job that syncs the system reporting calculations to the cube (068's SyncSystemReportingCalculationsJob).
    /// </summary>
    public interface ISyncSystemReportingCalculationsJob : IJob
    {
    }
}
