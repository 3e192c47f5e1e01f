/*
 * Forwards query loader requests to the data source query executor. It resolves the loader's data
 * source reference on every call and pairs it with the loader's own query.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class LoaderQueryExecutor : ILoaderQueryExecutor
{
    private readonly IDataSourceQueryExecutor dataSourceQueryExecutor;

    public LoaderQueryExecutor(IDataSourceQueryExecutor dataSourceQueryExecutor)
    {
        this.dataSourceQueryExecutor = dataSourceQueryExecutor;
    }

    /// <summary>
    /// Filter, row limit, parameters, logger and token go through unchanged. How a null rowCount is
    /// handled is left to the data source executor.
    /// </summary>
    public IEnumerable<IDataRow> GetData(IFromDataSourceQueryLoader loader, ClauseGroup<IClause> filter,
        int? rowCount, IReadOnlyList<IParameter> parameters, ILogger logger, CancellationToken cancellationToken) => 
        dataSourceQueryExecutor.GetData(
            loader.DataSource.Resolve(), loader.Query, filter,
            rowCount, parameters, logger, cancellationToken);

    /// <summary>
    /// Produces the column list that the query would return, using the same resolved source and
    /// query as GetData.
    /// </summary>
    public async Task<IReadOnlyList<SourceSchemaColumn>> GenerateColumns(IFromDataSourceQueryLoader loader,
        IReadOnlyList<IParameter> parameters, ILogger logger, CancellationToken cancellationToken) =>
        await dataSourceQueryExecutor.GenerateColumns(loader.DataSource.Resolve(), loader.Query, 
            parameters, logger, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
}
