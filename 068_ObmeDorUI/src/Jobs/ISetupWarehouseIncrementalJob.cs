using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The job that sets up incremental loading in the warehouse (<see cref="SetupWarehouseIncrementalJob"/>).
    /// </summary>
    public interface ISetupWarehouseIncrementalJob : IJob
    {
    }
}
