/*
 * Runs a query-based source loader's query, either to read rows or to discover its result columns.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.DataSource;
using ObmeDor.DataSource.Filter;
using Serilog;
using System.Threading;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ILoaderQueryExecutor
{
    /// <summary>
    /// Returns rows as IDataRow values. Both filter and rowCount are nullable, so a call may omit a
    /// filter or a row limit.
    /// </summary>
    IEnumerable<IDataRow> GetData(
        IFromDataSourceQueryLoader loader,
        ClauseGroup<IClause>? filter,
        int? rowCount,
        IReadOnlyList<IParameter> parameters,
        ILogger logger,
        CancellationToken cancellationToken);

    /// <summary>
    /// Asynchronously derives the source schema columns the query produces, using the same
    /// parameters.
    /// </summary>
    Task<IReadOnlyList<SourceSchemaColumn>> GenerateColumns(
        IFromDataSourceQueryLoader loader,
        IReadOnlyList<IParameter> parameters,
        ILogger logger,
        CancellationToken cancellationToken);
}
