/*
 * Creates a cache scope for one data source state.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Resources;

public interface IDataSourceStateCacheScopeFactory
{
    DataSourceStateCacheScope Create(IDataSourceState dataSourceState);
}
