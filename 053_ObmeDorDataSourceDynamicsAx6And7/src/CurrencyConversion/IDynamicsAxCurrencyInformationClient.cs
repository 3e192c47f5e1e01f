/*
 * Declares the call that fetches currency information for a data source over its proxy connection.
 * It takes the settings collection and a proxy timeout, and returns the API serialization model
 * that ICurrencyInformationConverter accepts.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.CurrencyConversion
{
    public interface IDynamicsAxCurrencyInformationClient
    {
        Task<Pelvazo.DataSource.DynamicsAx.Api.Dto.CurrencyInformation> GetCurrencyInformation(IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
