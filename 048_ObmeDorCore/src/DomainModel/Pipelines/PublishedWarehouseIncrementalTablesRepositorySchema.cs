/*
 * Declares the warehouse table that holds published incremental table ids: its name, the column
 * data types and seven column definitions, namely a Guid-typed pipeline id column and three schema
 * and table name pairs. The repository takes its table id, table schema and data types from here.
 */
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines;

public static class PublishedWarehouseIncrementalTablesRepositorySchema
{
	internal const string PipelineIdColumn = "PipelineId";
	internal const string IncrementalLoadSchemaColumnName = "IncrementalLoadSchema";
	internal const string IncrementalLoadTableColumnName = "IncrementalLoadTable";
	internal const string DuplicatesSchemaColumnName = "DuplicatesSchema";
	internal const string DuplicatesTableColumnName = "DuplicatesTable";
	internal const string IncrementalKeysSchemaColumnName = "IncrementalKeysSchema";
	internal const string IncrementalKeysTableColumnName = "IncrementalKeysTable";

	public static readonly ObmeDor.SqlGraph.PelvazoTableId TableId = new("PublishedWarehouseIncrementalTables");

	internal static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;
	/// <summary>
	/// Every schema and table name column shares this string type, sized 4000.
	/// </summary>
	internal static readonly SqlDataType PropertyValueDataType = new SqlStringDataType(4000);

	/// <summary>
	/// Columns run pipeline id first, then the load, duplicates and keys pairs; the pipeline id
	/// column's two flags differ from those of the six name columns.
	/// </summary>
	public static readonly WarehouseTableSchema TableSchema = new(new[]
	{
		new WarehouseTableColumn(PipelineIdColumn, PipelineIdDataType, true, false),
		
		new WarehouseTableColumn(IncrementalLoadSchemaColumnName, PropertyValueDataType, false, true),
		new WarehouseTableColumn(IncrementalLoadTableColumnName, PropertyValueDataType, false, true),

		new WarehouseTableColumn(DuplicatesSchemaColumnName, PropertyValueDataType, false, true),
		new WarehouseTableColumn(DuplicatesTableColumnName, PropertyValueDataType, false, true),

		new WarehouseTableColumn(IncrementalKeysSchemaColumnName, PropertyValueDataType, false, true),
		new WarehouseTableColumn(IncrementalKeysTableColumnName, PropertyValueDataType, false, true),
	});
}
