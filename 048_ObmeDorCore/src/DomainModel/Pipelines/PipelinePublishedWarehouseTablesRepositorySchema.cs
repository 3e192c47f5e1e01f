/*
 * Defines the warehouse table for pipeline published warehouse tables: its table id, the column
 * names, a Guid string type for pipeline ids, a 500-character string type for names, and the
 * column schema built from them.
 */
using ObmeDor.Core.Relational;

using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines; 

public static class PipelinePublishedWarehouseTablesRepositorySchema {
	public static readonly PelvazoTableId TableId = new PelvazoTableId("PipelinePublishedWarehouseTables");

	internal static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;
	internal static readonly SqlDataType PropertyValueDataType = new SqlStringDataType(500);
	
	internal const string PipelineIdColumn = "PipelineId";
	internal const string WarehouseSchemaNameColumn = "WarehouseSchemaName";
	internal const string WarehouseTableNameColumn = "WarehouseTableName";

	/// <summary>
	/// PipelineId is the primary key here, so each pipeline has at most one row. Schema and table
	/// name may be null, which lets a row exist for a pipeline with no warehouse table name
	/// recorded.
	/// </summary>
	public static readonly WarehouseTableSchema TableSchema = new WarehouseTableSchema(
		new WarehouseTableColumn[] {
			new WarehouseTableColumn(PipelineIdColumn, PipelineIdDataType, isPrimaryKey: true), 
			new WarehouseTableColumn(WarehouseSchemaNameColumn, PropertyValueDataType, isNullable: true), 
			new WarehouseTableColumn(WarehouseTableNameColumn, PropertyValueDataType, isNullable: true),
		}
	);
}
