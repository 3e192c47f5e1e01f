/*
 * Builds a schema dependencies proxy for a data source host proxy context.
 */
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Proxy;

public interface IDataSourceSchemaDependenciesProxyFactory
{
    ISchemaDependenciesProxy CreateProxy(IDataSourceHostProxyContext hostProxyContext);
}
