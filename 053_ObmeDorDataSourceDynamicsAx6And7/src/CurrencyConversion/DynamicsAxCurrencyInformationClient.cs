/*
 * Wraps the generic data source client so that a currency information request reaches the Dynamics
 * AX currency proxy. The request carries the serialized settings, a proxy timeout and the
 * cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.ModelUpdating;
using ObmeDor.Core.Source;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.CurrencyConversion
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAxCurrencyInformationClient) })]
    public class DynamicsAxCurrencyInformationClient : IDynamicsAxCurrencyInformationClient
    {
        private readonly IDataSourceClient client;

        public DynamicsAxCurrencyInformationClient(IDataSourceClient client)
        {
            this.client = client;
        }

        // The client's task is returned without being awaited, so its exceptions and cancellation
        // surface at the caller's await. The lambda captures the settings object and gets the
        // typed proxy and a token from client.Get.
        public Task<Pelvazo.DataSource.DynamicsAx.Api.Dto.CurrencyInformation> GetCurrencyInformation(
            IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        {
            return client.Get<Pelvazo.DataSource.DynamicsAx.Api.Dto.CurrencyInformation, IDynamicsAxCurrencyInformationProxy>(
                dataSource,
                (p, ct) => p.GetCurrencyInformation(dataSourceSettingsDto, ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
