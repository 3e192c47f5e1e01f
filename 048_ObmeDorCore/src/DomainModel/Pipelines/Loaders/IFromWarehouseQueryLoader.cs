using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Creates a view in the warehouse
/// from a query that references other
/// tables in the calculation.
/// </summary>
public interface IFromWarehouseQueryLoader : IFromQueryLoader
{
    /// <summary>
    /// Editable state that backs this loader.
    /// </summary>
    IFromWarehouseQueryLoaderState State { get; }
    /// <summary>
    /// Schema produced by running the query; null until it has been worked out.
    /// </summary>
    DataTableSchema? QuerySchema { get; set; }
    /// <summary>
    /// Parsed SQL statement with table tokens; null when none is available.
    /// </summary>
    ITokenizedSqlStatement? SqlStatement { get; }

    /// <summary>
    /// The default incremental type, which should be used for most tables.
    /// </summary>
    public IncrementalLoadType DefaultIncrementalType { get; set; }

    /// <summary>
    /// The quick incremental type, which should be used only if the source table can't detect modified or inserted
    /// rows.
    /// </summary>
    public IncrementalLoadType QuickIncrementalType { get; set; }
    /// <summary>
    /// Settings in use at the last schema refresh; null if there has been none.
    /// </summary>
    FromWarehouseQueryLoaderRefreshSchemaSettingSummary? LastSourceSchemaSettingSummary { get; }
}
