using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The data source's own configuring of newly selected columns (<see cref="DataSourceSpecificConfigurationForNewSelectedColumnsJob"/>).
    /// </summary>
    public interface IDataSourceSpecificConfigurationForNewSelectedColumnsJob : IJob
    {
    }
}
