/*
 * Requests lookups for the named columns of a virtual table from a data source over its proxy
 * connection, passing the settings DTO and a proxy timeout, and returns them as SourceLookup
 * values.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IHasLookupsClient
{
    Task<IReadOnlyList<SourceLookup>> GetLookups(
        IDataSourceProxyConnectionInfo dataSource, 
        TableId virtualTable, 
        IReadOnlyList<string> columnNames,
        DataSourceSettingCollection dataSourceSettingsDto,
        TimeSpan proxyTimeout,
        CancellationToken cancellationToken);
}
