/*
 * Recreates the two incremental-load timestamp tables in the Staging schema with their V2016P0R04
 * column layouts when a warehouse is upgraded from V2016P0R03. Upgrade passes a table id and a
 * schema for each table to the warehouse command executor. Each schema comes from a nested static
 * class that names its own property columns and hands them to a shared builder, which puts the
 * Schema and Table key columns first. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using Serilog;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R04
{
	public class FromV2016P0R03TimestampsTablesUpgrader : IWarehouseUpgrader
    {
	    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
	    {
		    // Both tables are recreated under their old Staging names with the Pelvazo_ prefix,
		    // which the later schema upgrader moves.
		    executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(new NamedTableId("Staging", "Pelvazo_DataSourceTimestamps"), CurrentSourceIncrementalLoadTimestampRepositoryTableSchema.TableSchema, logger, default);
		    executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(new NamedTableId("Staging", "Pelvazo_WarehouseTimestamps"), CurrentWarehouseIncrementalLoadTimestampRepositoryTableSchema.TableSchema, logger, default);
		}

	    /// <summary>
	    /// Marks V2016P0R03 as the warehouse version this upgrade starts from.
	    /// </summary>
	    public Version FromVersion => WarehouseVersion.V2016P0R03;

		private static class CurrentTableStateRepositorySchema
		{
			private const int PipelineNameMaxLength = 200;

			/// <summary>
			/// The column name comes from nameof on the record interface, so the column is named
			/// exactly Schema, and renaming that interface member would rename the column too.
			/// </summary>
			private static string SchemaColumn => nameof(IFakeWarehouseTableStateRecord.Schema);

			private static string TableColumn => nameof(IFakeWarehouseTableStateRecord.Table);

			/// <summary>
			/// Builds the column list with the Schema and Table key columns first, each a string of
			/// up to 200 characters, then appends the caller's columns in the order given; for the
			/// source timestamp table that gives 2 + 5 = 7 columns.
			/// </summary>
			public static WarehouseTableSchema GenerateTableSchema(IEnumerable<WarehouseTableColumn> propertyColumns)
			{
				var columns = new List<WarehouseTableColumn>
				{
					new WarehouseTableColumn(SchemaColumn, new SqlStringDataType(PipelineNameMaxLength), false, false, null, null),
					new WarehouseTableColumn(TableColumn, new SqlStringDataType(PipelineNameMaxLength), false, false, null, null),
				};
				columns.AddRange(propertyColumns);

				return new WarehouseTableSchema(columns);
			}
		}

	    private static class CurrentSourceIncrementalLoadTimestampRepositoryTableSchema
		{
			private static string TimestampValueColumn => nameof(IFakeDataSourceIncrementalLoadTimestampRecord.Timestamp);

			private static string TimestampDataTypeColumn => nameof(IFakeDataSourceIncrementalLoadTimestampRecord.DataType);

			/// <summary>
			/// A literal rather than nameof, so this column name follows no member of the record
			/// interface.
			/// </summary>
			private static string DependencyHashColumn => "DependencyHash";

			private static string FullLoadReasonColumn => nameof(IFakeDataSourceIncrementalLoadTimestampRecord.FullLoadReason);

			private static string IncrementalSettingsHashColumn => nameof(IFakeDataSourceIncrementalLoadTimestampRecord.IncrementalSettingsHash);

			/// <summary>
			/// Expression-bodied, so every read builds a new schema. Timestamp and DataType are
			/// limited to 4000 characters, while both hash columns and FullLoadReason use the Max
			/// string type.
			/// </summary>
			public static WarehouseTableSchema TableSchema => CurrentTableStateRepositorySchema.GenerateTableSchema(new[]
		    {
			    new WarehouseTableColumn(TimestampValueColumn, new SqlStringDataType(4000), null),
			    new WarehouseTableColumn(TimestampDataTypeColumn, new SqlStringDataType(4000), null),
			    new WarehouseTableColumn(DependencyHashColumn, SqlStringDataType.Max, null),
			    new WarehouseTableColumn(IncrementalSettingsHashColumn, SqlStringDataType.Max, null),
			    new WarehouseTableColumn(FullLoadReasonColumn, SqlStringDataType.Max, null),
		    });
		}

	    private static class CurrentWarehouseIncrementalLoadTimestampRepositoryTableSchema
		{
			private static string ModifiedTimeColumn => nameof(IFakeWarehouseIncrementalLoadTimestampRecord.ModifiedTime);

			private static string CreatedTimeColumn => nameof(IFakeWarehouseIncrementalLoadTimestampRecord.CreatedTime);

			private static string DependencyHashColumn => "DependencyHash";

			private static string FullLoadReasonColumn => nameof(IFakeWarehouseIncrementalLoadTimestampRecord.FullLoadReason);

			/// <summary>
			/// Six columns in all: Schema and Table, the two time columns as strings of up to 4000
			/// characters, then DependencyHash and FullLoadReason at Max length.
			/// </summary>
			public static WarehouseTableSchema TableSchema => CurrentTableStateRepositorySchema.GenerateTableSchema(new[]
			{
				new WarehouseTableColumn(ModifiedTimeColumn, new SqlStringDataType(4000), null),
				new WarehouseTableColumn(CreatedTimeColumn, new SqlStringDataType(4000), null),
				new WarehouseTableColumn(DependencyHashColumn, SqlStringDataType.Max, null),
				new WarehouseTableColumn(FullLoadReasonColumn, SqlStringDataType.Max, null),
			});
		}
	}
}
