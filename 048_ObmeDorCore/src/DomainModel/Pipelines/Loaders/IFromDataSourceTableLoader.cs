using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Source;
using System.Collections.Immutable;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Loads a full dataset from a source.
/// </summary>
public interface IFromDataSourceTableLoader : IFromDataSourceLoader, ILoaderWithColumnSelection, ILoaderWithUpdatableSourceSchema
{
    /// <summary>
    /// The primary source table.
    /// </summary>
    [CanBeNull]
    VirtualTableId PrimarySourceTable { get; set; }

    /// <summary>
    /// When true, the loader also tracks rows deleted at the source; delete transforms are created
    /// separately by the stream transform factory.
    /// </summary>
    bool CaptureSourceDeletes { get; set; }

    /// <summary>
    /// The primary source table schema. Can be null if no schema has been set.
    /// </summary>
    [CanBeNull]
    ISourceSchema PrimarySourceTableSchema { get; }

    /// <summary>
    /// Additional table from the same data source that
    /// can be selected to include data from in the loader.
    /// </summary>
    AdditionalTablesSelection AdditionalSourceTables { get; set; }

    /// <summary>
    /// Source table schemas grouped by data supplier, covering both the primary and the additional
    /// tables.
    /// </summary>
    IDataSupplierSourceTableSchemas DataSupplierSourceTablesSchemas { get; }

    /// <summary>
    /// When true, additional tables may come from data sources other than the primary one.
    /// </summary>
    bool IncludeTablesFromAdditionalDataSources { get; set; }

    /// <summary>
    /// Replaces the loader's source table schemas; the operation can be cancelled.
    /// </summary>
    void SetSourceTableSchemas(
        IDataSupplierSourceTableSchemas schemas,
        CancellationToken cancellationToken);
}
