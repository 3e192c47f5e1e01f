/*
 * Defines the name, column names, data types and ordered column list of the warehouse table that
 * holds published incremental staging table ids. The repository uses these constants for its
 * literals, key constraints and row reads. It also passes TableId and TableSchema to its state
 * repository. Because of that, changing a name or type here changes both the table definition and
 * every query built against it.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
///     Schema of the "PublishedStagingIncrementalTables" table.
/// </summary>
public static class PublishedStagingIncrementalTablesRepositorySchema
{
    public static readonly PelvazoTableId TableId = new("PublishedStagingIncrementalTables");

    /// <summary>
    /// Both id columns hold Guid text, which matches the ToString and Guid.Parse round trip in the
    /// repository.
    /// </summary>
    internal static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;
    internal static readonly SqlDataType DataSourceIdDataType = SqlStringDataType.Guid;

    // Column names
    internal const string PipelineIdColumn = "PipelineId";
    internal const string DataSourceIdColumn = "DataSourceId";
    internal const string SourceTableIdColumn = "SourceTableId";
    internal const string VirtualTableIdColumn = "VirtualTableId";
    internal const string IncrementalLoadSchemaColumnName = "IncrementalLoadSchema";
    internal const string IncrementalLoadTableColumnName = "IncrementalLoadTable";
    internal const string IncrementalDeletesSchemaColumnName = "IncrementalDeletesSchema";
    internal const string IncrementalDeletesTableColumnName = "IncrementalDeletesTable";

    /// <summary>
    /// Source table ids are limited to 350 characters. Virtual table ids and the four schema and
    /// table name columns use the 4000-character type.
    /// </summary>
    internal static readonly SqlDataType SourceTableIdColumnDataType = new SqlStringDataType(350);

    internal static readonly SqlDataType PropertyValueDataType = new SqlStringDataType(4000);

    /// <summary>
    /// The four key columns come first, followed by the load schema and table pair and then the
    /// deletes pair. Every column uses binary-sort collation, so key matches compare exact values,
    /// case included.
    /// </summary>
    public static readonly WarehouseTableSchema TableSchema = new(new[] {
        new WarehouseTableColumn(PipelineIdColumn, PipelineIdDataType, true, false, null, Collation.BinarySort),
        new WarehouseTableColumn(DataSourceIdColumn, DataSourceIdDataType, true, false, null, Collation.BinarySort),
        new WarehouseTableColumn(SourceTableIdColumn, SourceTableIdColumnDataType, true, false, null, Collation.BinarySort),
        new WarehouseTableColumn(VirtualTableIdColumn, PropertyValueDataType, false, false, null, Collation.BinarySort),
        new WarehouseTableColumn(IncrementalLoadSchemaColumnName, PropertyValueDataType, false, true, null, Collation.BinarySort),
        new WarehouseTableColumn(IncrementalLoadTableColumnName, PropertyValueDataType, false, true, null, Collation.BinarySort),
        new WarehouseTableColumn(IncrementalDeletesSchemaColumnName, PropertyValueDataType, false, true, null, Collation.BinarySort),
        new WarehouseTableColumn(IncrementalDeletesTableColumnName, PropertyValueDataType, false, true, null, Collation.BinarySort) });
}
