/*
 * Holds one configured data source, given at construction, and exposes it read-only.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource
{
    public class DataSourceProvider : IDataSourceProvider
    {
        public DataSourceProvider(IConfiguredDataSource dataSource) => this.DataSource = dataSource;

        public IConfiguredDataSource DataSource { get; }
    }
}
