using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Cube
{
    /// <summary>
    /// The job that clears the user reporting calculations from the cube (068's ClearUserReportingCalculationsJob).
    /// </summary>
    public interface IClearUserReportingCalculationsJob : IJob
    {
    }
}
