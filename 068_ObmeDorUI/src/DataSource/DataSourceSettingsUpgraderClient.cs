/*
 * Sends a settings-upgrade request to a data source process. UpgradeSettings passes the connection
 * info, timeout and caller token to IDataSourceClient.Get, which supplies an
 * IDataSourceSettingsUpgraderProxy and a token to the lambda; the lambda forwards the settings DTO
 * and target version string.
 */
using System.Threading;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDataSourceSettingsUpgraderClient) })]
    public class DataSourceSettingsUpgraderClient : IDataSourceSettingsUpgraderClient
    {
        private readonly IDataSourceClient client;

        public DataSourceSettingsUpgraderClient(IDataSourceClient client)
        {
            this.client = client;
        }

        public Task<DataSourceSettingCollection> UpgradeSettings(IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection fromVersionSettingsDto, string toVersion,
            System.TimeSpan proxyTimeout,
            System.Threading.CancellationToken cancellationToken)
        {
            // The lambda uses the token handed to it by Get rather than the outer one. The proxy's
            // result collection is returned as is.
            return client.Get<DataSourceSettingCollection, IDataSourceSettingsUpgraderProxy>(dataSource, 
                                                                  (proxy, ct) => proxy.UpgradeSettings(fromVersionSettingsDto, toVersion, ct), proxyTimeout, cancellationToken);
        }
    }
}
