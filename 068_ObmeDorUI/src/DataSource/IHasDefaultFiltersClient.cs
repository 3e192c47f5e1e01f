/*
 * Asks a data source, over its proxy connection, for the default filter of one table, given its
 * settings DTO, column names and a proxy timeout, and returns it as a clause group of
 * DefaultClause.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Dto.Filter;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IHasDefaultFiltersClient
{
    Task<ClauseGroup<DefaultClause>> GetDefaultFilter(
        IDataSourceProxyConnectionInfo dataSource, 
        TableId tableId, 
        DataSourceSettingCollection dataSourceSettingsDto,
        IReadOnlyList<string> columnNames,
        TimeSpan proxyTimeout,
        CancellationToken cancellationToken);
}
