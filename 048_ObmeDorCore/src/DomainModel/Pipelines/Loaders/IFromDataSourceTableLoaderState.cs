using System.Collections.Immutable;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Source;
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Object providing the basic structure to fork and edit a From Data Source loader.
/// </summary>
public interface IFromDataSourceTableLoaderState : IFromDataSourceLoaderState
{
    /// <summary>
    /// The primary source table.
    /// </summary>
    [CanBeNull]
    VirtualTableId? PrimarySourceTable { get; set; }

    /// <summary>
    /// Editable counterpart of the loader's CaptureSourceDeletes flag.
    /// </summary>
    bool CaptureSourceDeletes { get; set; }

    /// <summary>
    /// Additional tables that should be combined with this loader.
    /// </summary>
    AdditionalTablesSelection AdditionalSourceTables { get; set; }
    /// <summary>
    /// Editable per-supplier schema states; they take effect on the loader once the state is
    /// committed.
    /// </summary>
    IDataSupplierSourceTableSchemaStates DataSupplierSourceTablesSchemas { get; set; }
    /// <summary>
    /// Allows additional tables to come from other data sources.
    /// </summary>
    bool IncludeTablesFromAdditionalDataSources { get; set; }

    /// <summary>
    /// The selected columns from the source table schema to include in the loader.
    /// </summary>
    ColumnSelection ColumnSelection { get; }

    /// <summary>
    /// Settings in use at the last schema refresh; null if the schema has never been refreshed.
    /// </summary>
    FromDataSourceTableLoaderRefreshSchemaSettingSummary? LastSourceSchemaSettingSummary { get; set; }
}
