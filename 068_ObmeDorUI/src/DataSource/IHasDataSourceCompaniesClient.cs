/*
 * Fetches, over a data source proxy connection, a data source's companies and the company-scoped
 * ids of one table, each call taking the settings DTO and a proxy timeout.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

namespace ObmeDor.UI.DataSource;

public interface IHasDataSourceCompaniesClient
{
    /// <summary>
    /// Returns the DTO Company named in full with global::, so no other imported Company type can
    /// be picked in its place.
    /// </summary>
    Task<IReadOnlyList<global::Pelvazo.DataSource.Api.Common.Dto.Company>> GetCompanies(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    Task<IReadOnlyList<CompanyTableId>> GetCompanyTables(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TableId tableId, TimeSpan proxyTimeout, CancellationToken cancellationToken);
}
