using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The job that saves a data source's resource (<see cref="SaveDataSourceResourceJob"/>).
    /// </summary>
    public interface ISaveDataSourceResourceJob : IJob
    {
    }
}
