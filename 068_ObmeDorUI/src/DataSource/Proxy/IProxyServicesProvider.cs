/*
 * Lists proxy services for a host proxy context, built from a file stream proxy, a cache value
 * factory, both OAuth refreshers and a logger; each result is an IProxyService that registers on a
 * WAMP channel.
 */
using Serilog;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Proxy;

public interface IProxyServicesProvider
{
    IEnumerable<IProxyService> GetAvailableServices(
        IDataSourceHostProxyContext dataSourceHostProxyContext, 
        StoredFileStreamProxy fileStreamProxy,
        IExceptionDeserializingCacheValueFactory cacheValueFactory,
        IRemoteOAuthTokenRefresher remoteOAuthTokenRefresher,
        ILocalOAuthTokenRefresher localOAuthTokenRefresher,
        ILogger logger);
}
