/*
 * Declares the proxy call that fetches the AX 5 master currency company for a data source.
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
    /// What DynamicsAx5MasterCurrencyCompanyClient offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx5MasterCurrencyCompanyClient
    {
        /// <summary>
        /// The provider passes its configured data source, the settings as a serialization DTO and
        /// 60 minutes, and it handles a null result.
        /// </summary>
        Task<DynamicsAx5MasterCurrencyCompany> GetMasterCurrencyCompany(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
