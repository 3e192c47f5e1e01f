/*
 * Each call wraps one IBuildOAuthTokenRequestsProxy method in a lambda that captures the caller's
 * settings and tokens. It hands that lambda to IDataSourceClient.Get with the data source, timeout
 * and cancellation token. The proxy call receives the token the client supplies as ct, not the
 * caller's token directly.
 */
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// Has the data source process build the OAuth refresh and revoke requests, as the other proxy clients do.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IBuildOAuthTokenRequestsClient) })]
    public class BuildOAuthTokenRequestsClient : IBuildOAuthTokenRequestsClient
    {
        private readonly IDataSourceClient client;

        public BuildOAuthTokenRequestsClient(IDataSourceClient client)
        {
            this.client = client;
        }

        // A refresh needs only the refresh token, and the process returns the RefreshRequest to
        // send.
        public Task<RefreshRequest> BuildRefreshRequest(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection settingsDto, string refreshToken, TimeSpan timeout, CancellationToken cancellationToken)
        {
            return client.Get<RefreshRequest, IBuildOAuthTokenRequestsProxy>(
                dataSource,
                (proxy, ct) => proxy.BuildRefreshRequest(settingsDto, refreshToken, ct),
                timeout,
                cancellationToken);
        }

        // A revoke also takes the access token, and its result is an OAuthHttpRequest, not a
        // RefreshRequest.
        public Task<OAuthHttpRequest> BuildRevokeRequest(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection settingsDto, string refreshToken, string accessToken, TimeSpan timeout, CancellationToken cancellationToken)
        {
            return client.Get<OAuthHttpRequest, IBuildOAuthTokenRequestsProxy>(
                dataSource,
                (proxy, ct) => proxy.BuildRevokeRequest(settingsDto, refreshToken, accessToken, ct),
                timeout,
                cancellationToken);
        }
    }
}
