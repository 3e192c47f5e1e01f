using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Source;
using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Loads a full dataset from a source.
/// </summary>
public interface IFromDataSourceQueryLoader : IFromDataSourceLoader, IFromQueryLoader
{
    /// <summary>
    /// The query text run against the data source; changing it leaves the source schema stale until
    /// RefreshSourceSchema runs.
    /// </summary>
    string Query { get; }
    /// <summary>
    /// Sets a new query; call RefreshSourceSchema afterwards to bring the source schema in line.
    /// </summary>
    void Update(string query);

    /// <summary>
    /// Run the query and determine the result table so we can set it as thet source schema.
    /// </summary>
    Task RefreshSourceSchema(IReadOnlyList<IParameter> parameters, ILoaderQueryExecutor queryExecutor, ILogger logger, CancellationToken cancellationToken);

    /// <summary>
    /// Last updated query settings.
    /// </summary>
    public FromDataSourceQueryLoaderRefreshSchemaSettingSummary? LastSourceSchemaSettingSummary { get; }
}
