/*
 * Defines the layout of the table that records the staging and preview staging tables published
 * for each pipeline, data source and source table. For each of these it stores the table names and
 * last migration times, plus a migrated-with-warnings value. Column names and SQL types are
 * constants here, and TableSchema assembles them into the column list.
 */
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public static class PublishedStagingTablesRepositorySchema
	{
		/// <summary>
		/// These column name constants are internal and are reused when TableSchema is built, so
		/// changing one here renames that column in the schema too.
		/// </summary>
		internal const string PipelineIdColumn = "PipelineId";
		internal const string DataSourceIdColumn = "DataSourceId";
		internal const string SourceTableIdColumn = "SourceTableId";
		internal const string VirtualTableIdColumn = "VirtualTableId";

		internal const string StagingSchemaColumnName = "StagingSchemaName";
		internal const string StagingTableColumnName = "StagingTableName";
		internal const string StagingLastMigrationTimeColumnName = "StagingLastMigrationTime";

		internal const string PreviewStagingSchemaColumnName = "PreviewStagingSchemaName";
		internal const string PreviewStagingTableColumnName = "PreviewStagingTableName";
		internal const string PreviewStagingLastMigrationTimeColumnName = "PreviewStagingLastMigrationTime";

		internal const string StagingMigratedWithWarningsColumnName = "StagingMigratedWithWarnings";

		/// <summary>
		/// Public identifier for the table, built from its table name.
		/// </summary>
		public static readonly PelvazoTableId TableId = new PelvazoTableId( "PipelinePublishedStagingTables" );
		internal static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;
		internal static readonly SqlDataType DataSourceIdDataType = SqlStringDataType.Guid;
		/// <summary>
		/// Source table ids get a 350-character string type, narrower than the 4000 characters used
		/// for the other value columns.
		/// </summary>
		internal static readonly SqlDataType SourceTableIdColumnDataType = new SqlStringDataType( 350 );

		/// <summary>
		/// Every column after SourceTableId shares this type, including the migration times and the
		/// warnings value, so these are stored as text.
		/// </summary>
		internal static readonly SqlDataType PropertyValueDataType = new SqlStringDataType( 4000 );

		public static readonly WarehouseTableSchema TableSchema = new WarehouseTableSchema
		(
			new[]
			{
				new WarehouseTableColumn( PipelineIdColumn, PipelineIdDataType, true ),
				new WarehouseTableColumn( DataSourceIdColumn, DataSourceIdDataType, true ),
				new WarehouseTableColumn( SourceTableIdColumn, SourceTableIdColumnDataType, true ),
				new WarehouseTableColumn( VirtualTableIdColumn, PropertyValueDataType, false ),

				new WarehouseTableColumn( StagingSchemaColumnName, PropertyValueDataType, false, true ),
				new WarehouseTableColumn( StagingTableColumnName, PropertyValueDataType, false, true ),
				new WarehouseTableColumn( StagingLastMigrationTimeColumnName, PropertyValueDataType, false, true ),

				new WarehouseTableColumn( PreviewStagingSchemaColumnName, PropertyValueDataType, false, true ),
				new WarehouseTableColumn( PreviewStagingTableColumnName, PropertyValueDataType, false, true ),
				new WarehouseTableColumn( PreviewStagingLastMigrationTimeColumnName, PropertyValueDataType, false, true ),
				new WarehouseTableColumn( StagingMigratedWithWarningsColumnName, PropertyValueDataType, false, true ),
			}
		);
	}
}
