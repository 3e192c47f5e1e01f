/*
 * Asks a Sage X3 data source, through the generic data source client, whether security is enabled
 * for the given settings. The call runs on the ISageX3SecurityProxy within the given proxy timeout
 * and honours the cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.SageX3.Api.Capabilities;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// Registered per lifetime scope, so each scope gets its own instance wrapping that scope's
    /// IDataSourceClient.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(ISageX3SecurityClient) })]
    public class SageX3SecurityClient : ISageX3SecurityClient
    {
        public SageX3SecurityClient(IDataSourceClient client)
        {
            this._dataSourceClient = client;
        }

        private readonly IDataSourceClient _dataSourceClient;

        public Task<bool> IsEnabled(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto,
            TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // The lambda captures the settings and receives the proxy plus a token from the
            // client, so the proxy call sees the token the client supplies.
            return _dataSourceClient.Get<bool, ISageX3SecurityProxy>(dataSource,
                (p, ct) => p.IsEnabled(dataSourceSettingsDto, ct), proxyTimeout,
                cancellationToken);
        }
    }
}
