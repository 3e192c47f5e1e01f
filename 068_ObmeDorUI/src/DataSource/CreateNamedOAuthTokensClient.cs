/*
 * Sends a named OAuth token exchange to a data source process through the shared
 * IDataSourceClient, which resolves an ICreateNamedOAuthTokensProxy for the given connection info
 * and runs the lambda against it. Every request value is captured by the lambda and passed on
 * unchanged. Only the token handed to the lambda is supplied by client.Get, and the returned
 * response is not altered here.
 */
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Collections.Generic;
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
    /// Autofac gives one instance per lifetime scope, exposed only as
    /// ICreateNamedOAuthTokensClient.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(ICreateNamedOAuthTokensClient) })]
    public class CreateNamedOAuthTokensClient : ICreateNamedOAuthTokensClient
    {
        private IDataSourceClient client;

        public CreateNamedOAuthTokensClient(IDataSourceClient client)
        {
            this.client = client;
        }

        public Task<NamedAccessTokenResponse> GetAccessToken(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, string authorizationCode,
            IDictionary<string, string>? extraParameters, string redirectUrl, string codeVerifier, TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // The lambda uses the ct that client.Get passes in, not cancellationToken directly, so
            // the proxy call observes whatever token the client builds from proxyTimeout and the
            // caller's token.
            return client.Get<NamedAccessTokenResponse, ICreateNamedOAuthTokensProxy>(
                dataSource,
                (proxy, ct) => proxy.GetAccessToken(dataSourceSettingsDto, authorizationCode, extraParameters, redirectUrl, codeVerifier, ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
