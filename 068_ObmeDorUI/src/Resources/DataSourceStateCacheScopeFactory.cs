/*
 * Singleton factory that wraps the given data source state in a new DataSourceStateCacheScope on
 * every Create call.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IDataSourceStateCacheScopeFactory) })]
    public class DataSourceStateCacheScopeFactory : IDataSourceStateCacheScopeFactory
    {
        public DataSourceStateCacheScope Create(IDataSourceState dataSourceState)
        {
            return new DataSourceStateCacheScope(dataSourceState);
        }
    }
}
