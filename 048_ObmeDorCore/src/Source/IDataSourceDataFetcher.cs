/*
 * Defines how rows of one source table are read from a configured data source. The call takes
 * setting overrides, the columns to return, a filter clause group, an optional row count, a logger
 * and cancellation. It returns rows as an enumerable.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.DataSource.Filter;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

public interface IDataSourceDataFetcher
{
    // ReSharper disable once UnusedParameter.Global
    IEnumerable<IDataRow> FetchData(
        IConfiguredDataSource dataSource,
        SourceTableId sourceTable,
        IDataSourceSettingOverrides settingsOverrides,
        IReadOnlyList<IRowRequestColumn> columns,
        ClauseGroup<IClause> filter,
        int? rowCount,
        ILogger logger,
        CancellationToken cancellationToken);
}
