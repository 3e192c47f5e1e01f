/*
 * Defines the warehouse table behind PipelinePublishedViewRepository: its table id, the Guid
 * string type for pipeline ids, a 500-character string type for schema and view names, the column
 * names, and the column schema.
 */
using ObmeDor.Core.Relational;

using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines; 

public static class PipelinePublishedViewRepositorySchema {
	public static readonly PelvazoTableId TableId = new PelvazoTableId("PipelinePublishedViews");

	internal static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;
	internal static readonly SqlDataType PropertyValueDataType = new SqlStringDataType(500);
	
	internal const string SchemaNameColumn = "SchemaName";
	internal const string ViewNameColumn = "ViewName";
	internal const string PipelineIdColumn = "PipelineId";

	/// <summary>
	/// PipelineId is not a primary key, so one pipeline can have many rows, one per published view.
	/// </summary>
	public static readonly WarehouseTableSchema TableSchema = new WarehouseTableSchema(
		new WarehouseTableColumn[] {
			new WarehouseTableColumn(PipelineIdColumn, PipelineIdDataType, isPrimaryKey: false), 
			new WarehouseTableColumn(SchemaNameColumn, PropertyValueDataType), 
			new WarehouseTableColumn(ViewNameColumn, PropertyValueDataType),
		}
	);
}
