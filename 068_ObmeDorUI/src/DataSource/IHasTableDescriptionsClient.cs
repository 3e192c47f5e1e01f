/*
 * Reads descriptions for a set of table ids from a data source over its proxy connection, passing
 * the settings DTO and a proxy timeout.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IHasTableDescriptionsClient
{
    Task<IReadOnlyList<SourceTableDescription>> ReadTableDescriptions(
        IDataSourceProxyConnectionInfo dataSource, 
        IEnumerable<TableId> dtoTableIds,
        DataSourceSettingCollection dataSourceSettingsDto,
        TimeSpan proxyTimeout, 
        CancellationToken cancellationToken);
}
