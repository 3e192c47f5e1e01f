/*
 * Composes a reporting-calculation sync job from three sub-jobs (system sync, user deploy and user
 * clear) and a DeployCalculations flag. It also declares a factory whose parameterless Create
 * returns such a job.
 */
using System.Text.Json;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Cube
{
    public interface ISyncReportingCalculationsJob : IJob
    {
        ISyncSystemReportingCalculationsJob SyncSystemReportingCalculationsJob { get; }
        IDeployUserReportingCalculationsJob DeployUserReportingCalculationsJob { get; }
        IClearUserReportingCalculationsJob ClearUserReportingCalculationsJob { get; }
        bool DeployCalculations { get; }
    }

    public interface ISyncReportingCalculationsJobFactory
    {
        ISyncReportingCalculationsJob Create();
    }
}
