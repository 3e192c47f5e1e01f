/*
 * Reads the relationships among a set of tables from a data source over its proxy connection,
 * using the given settings DTO and proxy timeout.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IHasRelationshipsClient
{
    Task<IReadOnlyList<SourceRelationship>> ReadRelationshipsBetween(
        IDataSourceProxyConnectionInfo dataSource,
        IEnumerable<TableId> tables,
        DataSourceSettingCollection dataSourceSettingsDto,
        TimeSpan proxyTimeout,
        CancellationToken cancellationToken);
}
