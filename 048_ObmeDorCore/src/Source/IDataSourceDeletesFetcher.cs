/*
 * Defines how deleted rows of one source table are read from a configured data source, starting
 * from a warehouse timestamp. It takes the same setting overrides, column list, logger and
 * cancellation inputs as row fetching, but no filter or row count.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

public interface IDataSourceDeletesFetcher
{
    // ReSharper disable once UnusedParameter.Global
    IEnumerable<IDataRow> FetchDeletes(
        IConfiguredDataSource dataSource,
        SourceTableId sourceTable,
        IDataSourceSettingOverrides settingsOverrides,
        IReadOnlyList<IRowRequestColumn> columns,
        WarehouseTimeStamp start,
        ILogger logger,
        CancellationToken cancellationToken);
}
