using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsBcCloud.Smart
{
    /// <summary>
    /// Drops the financial dimensions read for a data source, so the next read asks the source again.
    /// </summary>
    public interface IDynamicsBcCloudDimensionsRefresher
    {
        void RefreshFinancialDimensions(IConfiguredDataSource dataSource);
    }
}
