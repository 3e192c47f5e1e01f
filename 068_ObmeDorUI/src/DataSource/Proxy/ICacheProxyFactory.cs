/*
 * Builds an ICacheProxy from an exception-deserializing value factory and a cache scope.
 */
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Proxy;

public interface ICacheProxyFactory
{
    ICacheProxy CreateProxy(IExceptionDeserializingCacheValueFactory valueFactory, ICacheScope cacheScope);
}
