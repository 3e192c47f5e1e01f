/*
 * Runs a query against a configured data source with its parameters. GetData returns rows as an
 * IEnumerable, narrowed by a filter clause group and an optional row count; GenerateColumns
 * asynchronously returns the columns the query yields, taking the same data source, query and
 * parameters but no filter.
 */
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSourceQueryExecutor
{
    IEnumerable<IDataRow> GetData(
        IConfiguredDataSource dataSource,
        string query,
        ClauseGroup<IClause> filter,
        int? rowCount,
        IReadOnlyList<IParameter> parameters,
        ILogger logger,
        CancellationToken cancellationToken);

    Task<IReadOnlyList<SourceSchemaColumn>> GenerateColumns(
        IConfiguredDataSource dataSource,
        string query,
        IReadOnlyList<IParameter> parameters,
        ILogger logger,
        CancellationToken cancellationToken);
}
