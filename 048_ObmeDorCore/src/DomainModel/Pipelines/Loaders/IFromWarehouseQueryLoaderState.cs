using System.Collections.Immutable;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Stores mutable settings we want to serialize and save
/// that are applicable to Query loader types.
/// </summary>
public interface IFromWarehouseQueryLoaderState : ILoaderState
{
    /// <summary>
    /// The validation message associated with refreshing the source schema.
    /// </summary>
    public string? ValidationMessage { get; set; }
    /// <summary>
    /// Raw SQL text; the pipelines it references are kept in Tokens.
    /// </summary>
    string SqlStatement { get; set; }
    /// <summary>
    /// Pipelines referenced by the SQL, kept as editable references.
    /// </summary>
    IReadOnlyList<IPipelineReferenceState> Tokens { get; set; }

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
    /// Settings in use at the last refresh; null if there has been none.
    /// </summary>
    FromWarehouseQueryLoaderRefreshSchemaSettingSummary? LastSourceSchemaSettingSummary { get; set; }
    /// <summary>
    /// Cached result schema; null until the query has been refreshed.
    /// </summary>
    IPipelineTableSchema? SourceSchema { get; set; }
}
