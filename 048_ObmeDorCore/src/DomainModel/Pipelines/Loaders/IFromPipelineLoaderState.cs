using System.Collections.Immutable;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

using ObmeDor.Core.DomainModel.Pipelines.Results;
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Not only does this hold mutable state for a Pipeline, it is the mutable state.
/// </summary>
public interface IFromPipelineLoaderState : ILoaderState
{
    /// <summary>
    /// Editable reference to the upstream pipeline.
    /// </summary>
    IPipelineReferenceState SourcePipelineReference { get; set; }

    /// <summary>
    /// The default incremental type, which should be used for most tables.
    /// </summary>
    public IncrementalLoadType DefaultIncrementalType { get; set; }

    /// <summary>
    /// The quick incremental type, which should be used only if the source table has no ability to
    /// detect additional inserts or record updates between incremental loads that might show up in
    /// the source, but won't show up in the model.
    /// </summary>
    public IncrementalLoadType QuickIncrementalType { get; set; }

    /// <summary>
    /// Editable column selection from the upstream schema.
    /// </summary>
    ColumnSelection ColumnSelection { get; set; }
    /// <summary>
    /// Cached copy of the upstream schema; null until it has been loaded.
    /// </summary>
    public IPipelineTableSchema? CachedSourceSchema { get; set; }
    /// <summary>
    /// Editable set of the upstream pipeline's system columns.
    /// </summary>
    HashSet<ColumnId> SourceSystemColumns { get; set; }
}
