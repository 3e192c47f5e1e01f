using System.Collections.Immutable;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// A Pipeline step that loads 
/// a table from some non-ODBC source (like a .NET feed, JSON, etc)
/// into a consistent table format in the warehouse.
/// </summary>
public interface ILoader
{
    /// <summary>
    /// When this loader stages data
    /// the STG table will have this columns schema - same as SourceSchema
    /// but can be slightly different when we are materializing it, because
    /// some source columns are not promoted to intermediate columns, some aren't even promoted
    /// to staging, etc.
    /// </summary>
    IPipelineTableSchema StagingSchema { get; }

    /// <summary>
    /// True if the provided data source is the primary data source for this loader,
    /// as opposed to a recursive datasource.
    /// </summary>
    bool IsPrimaryDataSource(IConfiguredDataSource dataSource);

    /// <summary>
    /// Returns the source schema preview of the loader.
    /// Usually not null.
    /// </summary>
    IPipelineTableSchema SourceSchema { get; }

    /// <summary>
    /// If this loader is a From warehouse table loader, which sources
    /// from another pipeline, this method will return that other pipeline,
    /// otherwise it will return null (no source schema?).
    /// </summary>
    IReadOnlyList<IPipelineReference> PipelineReferences { get; }

    /// <summary>
    /// Editable state that backs this loader.
    /// </summary>
    ILoaderState State { get; }
    /// <summary>
    /// Removes every key, including the primary one.
    /// </summary>
    void ClearKeys();
    /// <summary>
    /// Adds one key column.
    /// </summary>
    void AddKey(ILocalColumnReference key);
    /// <summary>
    /// Removes the key with the given column id.
    /// </summary>
    void RemoveKey(ColumnId key);
    /// <summary>
    /// Replaces all the keys in one call: a primary key plus any additional keys.
    /// </summary>
    void SetKeys(ILocalColumnReference primaryKeyColumnId, IEnumerable<ILocalColumnReference> additionalKeys);
    /// <summary>
    /// Reference to the primary key column.
    /// </summary>
    ILocalColumnReference PrimaryKeyColumnReference { get; }
    /// <summary>
    /// Key columns other than the primary one.
    /// </summary>
    IEnumerable<ILocalColumnReference> AdditionalKeyReferences { get; }
    /// <summary>
    /// Column id of the primary key.
    /// </summary>
    ColumnId PrimaryKeyColumnId { get; }
    /// <summary>
    /// All key column ids.
    /// </summary>
    IReadOnlyList<ColumnId> Keys { get; }
    /// <summary>
    /// True when the column is one of the keys.
    /// </summary>
    bool IsKey(ColumnId columnId);
    /// <summary>
    /// Reporting type used by default for this loader's output.
    /// </summary>
    PipelineReportingType DefaultReportingType { get; }

    /// <summary>
    /// Returns a Data Info object about the Data that we will create in the warehouse
    /// (I've tried to take this method and nixxed it 3 times - just let it be)
    /// </summary>
    IStepDataInfo DataInfo { get; }
    /// <summary>
    /// Pipelines this loader depends on, which need to be processed before it.
    /// </summary>
    public IEnumerable<IPipeline> Dependencies { get; }
}
