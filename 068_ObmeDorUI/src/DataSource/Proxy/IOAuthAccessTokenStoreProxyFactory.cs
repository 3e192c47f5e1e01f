/*
 * Builds OAuth access token store proxies, either for multiple tokens or for a single token, from
 * the same three inputs: a remote refresher, a local refresher and a host proxy context.
 */
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Proxy;

public interface IOAuthAccessTokenStoreProxyFactory
{
    IOAuthMultipleAccessTokenStoreProxy CreateMultipleTokenProxy(IRemoteOAuthTokenRefresher remoteOAuthTokenRefresher, ILocalOAuthTokenRefresher localOAuthTokenRefresher, IDataSourceHostProxyContext hostProxyContext);
    IOAuthAccessTokenStoreProxy CreateSingleTokenProxy(IRemoteOAuthTokenRefresher remoteOAuthTokenRefresher, ILocalOAuthTokenRefresher localOAuthTokenRefresher, IDataSourceHostProxyContext hostProxyContext);
}
