/*
 * Exchanges an OAuth authorization code for tokens by asking IDataSourceClient to run
 * ICreateOAuthTokensProxy.GetAccessToken against the data source described by the connection info.
 * It mirrors the named-token client, but has no extra parameters and no token name in its
 * response.
 */
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// Resolved once per Autofac lifetime scope, only as ICreateOAuthTokensClient.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(ICreateOAuthTokensClient) })]
    public class CreateOAuthTokensClient : ICreateOAuthTokensClient
    {
        private IDataSourceClient client;

        public CreateOAuthTokensClient(IDataSourceClient client)
        {
            this.client = client;
        }

        public Task<OAuthAccessTokenResponse> GetAccessToken(
            IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto,
            string authorizationCode,
            string redirectUrl,
            string codeVerifier,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        {
            // Settings, code, redirect URL and verifier are forwarded untouched. The proxy
            // receives the ct supplied by client.Get, which is given both proxyTimeout and the
            // caller's token.
            return client.Get<OAuthAccessTokenResponse, ICreateOAuthTokensProxy>(
                dataSource,
                (proxy, ct) => proxy.GetAccessToken(dataSourceSettingsDto, authorizationCode, redirectUrl, codeVerifier, ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
