/*
 * Declares two asynchronous, cancellable schema calls through a data source proxy, each bounded by
 * a proxy timeout: one lists SourceTable entries, and the other lists SourceColumn entries for a
 * single TableId. The aliases bind SourceTable, SourceColumn and TableId to the process API DTO
 * types, and alias directives take precedence over same-named types from the imported namespaces.
 */
using System.Collections.Generic;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using SourceTable = Pelvazo.DataSourceProcess.Api.Dto.SourceTable;
using SourceColumn = Pelvazo.DataSourceProcess.Api.Dto.SourceColumn;
using TableId = Pelvazo.DataSourceProcess.Api.Dto.TableId;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceTableSchemasClient
{
    Task<IReadOnlyList<SourceTable>> GetTables(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, System.TimeSpan proxyTimeout, CancellationToken cancellationToken);
    /// <summary>
    /// Only GetTableColumns also takes a row count and a Serilog logger.
    /// </summary>
    Task<IReadOnlyList<SourceColumn>> GetTableColumns(IDataSourceProxyConnectionInfo dataSource, TableId tableId, DataSourceSettingCollection dataSourceSettingsDto, int numberOfRows, System.TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken);
}
