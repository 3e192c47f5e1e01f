/*
 * Declares an asynchronous, cancellable lookup, through a data source proxy, of a read-only list
 * of TableId values for one given TableId, bounded by a proxy timeout.
 */
using System.Collections.Generic;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IHasCompositeTablesClient
{
    Task<IReadOnlyList<TableId>> GetSourceTableIds(IDataSourceProxyConnectionInfo dataSource, TableId tableId, DataSourceSettingCollection dataSourceSettingsDto, System.TimeSpan proxyTimeout, CancellationToken cancellationToken);
}
