/*
 * Gets the OAuth authorization URL for a data source by having IDataSourceClient run
 * IGenerateOAuthAuthorizationUrlProxy.GetAuthorizationUrl against the process described by the
 * connection info. The string the proxy returns is passed back unchanged.
 */
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// Scoped per Autofac lifetime scope and registered only as
    /// IGenerateOAuthAuthorizationUrlClient.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IGenerateOAuthAuthorizationUrlClient) })]
    public class GenerateOAuthAuthorizationUrlClient : IGenerateOAuthAuthorizationUrlClient
    {
        private IDataSourceClient client;

        public GenerateOAuthAuthorizationUrlClient(IDataSourceClient client)
        {
            this.client = client;
        }

        public Task<string> GetAuthorizationUrl(
            IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto,
            string redirectUrl,
            string state,
            string codeVerifier,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        {
            // The proxy is called with the ct produced by client.Get from proxyTimeout and
            // cancellationToken. The caller's state and codeVerifier go through untouched.
            return client.Get<string, IGenerateOAuthAuthorizationUrlProxy>(
                dataSource,
                (proxy, ct) => proxy.GetAuthorizationUrl(dataSourceSettingsDto, redirectUrl, state, codeVerifier, ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
