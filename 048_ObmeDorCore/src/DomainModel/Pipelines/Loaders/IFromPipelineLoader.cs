using System.Collections.Immutable;
using ObmeDor.Core.Date;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// From Pipeline loaders load data from another table and re-offer it
/// with a different mock or desired data source.
/// </summary>
public interface IFromPipelineLoader : ILoaderWithColumnSelection, ILoaderWithUpdatableSourceSchema, ILoaderInputSchemaRefresher
{
    /// <summary>
    /// The table that we should load data from.
    /// </summary>
    IPipelineReference SourcePipeline { get; }

    /// <summary>
    /// The default incremental type, which should be used for most tables.
    /// </summary>
    public IncrementalLoadType DefaultIncrementalType { get; set; }

    /// <summary>
    /// The quick incremental type, which should be used only if the source table has no ability to filter on
    /// detect additional inserts or record updates between incremental loads that might show up in
    /// the source, but won't show up in the model.
    /// </summary>
    public IncrementalLoadType QuickIncrementalType { get; set; }

    /// <summary>
    /// Changes the upstream pipeline; the cached source schema and selected columns may then be
    /// stale until the input schema is refreshed.
    /// </summary>
    void SetSourcePipeline(IPipelineReferenceState pipeline);
    /// <summary>
    /// System columns of the source pipeline; they need separate handling because they may be
    /// missing from original inputs.
    /// </summary>
    HashSet<ColumnId> SourceSystemColumns { get; }
}
