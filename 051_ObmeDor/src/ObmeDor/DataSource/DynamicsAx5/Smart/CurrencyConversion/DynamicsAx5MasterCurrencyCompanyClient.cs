/*
 * Fetches the master currency company for an AX 5 data source by handing one proxy call to the
 * shared data source client. That client runs the call against the remote proxy with the given
 * timeout and cancellation token.
 */
using Autofac.AttributeExtensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.CurrencyConversion
{
    /// <summary>
    /// Autofac resolves this class as IDynamicsAx5MasterCurrencyCompanyClient and keeps one
    /// instance per lifetime scope.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAx5MasterCurrencyCompanyClient) })]
    public class DynamicsAx5MasterCurrencyCompanyClient : IDynamicsAx5MasterCurrencyCompanyClient
    {
        private IDataSourceClient dataSourceClient;

        public DynamicsAx5MasterCurrencyCompanyClient(IDataSourceClient client)
        {
            dataSourceClient = client;
        }

        public Task<DynamicsAx5MasterCurrencyCompany> GetMasterCurrencyCompany(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // The lambda captures the settings. Get supplies the proxy p and the token ct, and the
            // proxy call receives ct rather than the caller's token directly.
            return dataSourceClient.Get<DynamicsAx5MasterCurrencyCompany, IDynamicsAx5MasterCurrencyCompanyProxy>(dataSource, (p, ct) => p.GetMasterCurrencyCompany(dataSourceSettingsDto, ct), proxyTimeout, cancellationToken);
        }
    }
}
