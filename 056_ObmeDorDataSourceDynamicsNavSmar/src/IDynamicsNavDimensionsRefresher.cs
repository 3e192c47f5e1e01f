using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    /// <summary>
    /// Drops the financial dimensions read for a data source, so the next read asks the source again.
    /// </summary>
    public interface IDynamicsNavDimensionsRefresher
    {
        void RefreshFinancialDimensions(IConfiguredDataSource dataSource);
    }
}
