/*
 * Moves a V2016P0R04 warehouse to the V2016P0R05 layout by rebuilding three state tables in
 * Staging and dropping the preview hash table. Upgrade makes four executor calls in a fixed
 * sequence, taking table ids and schemas from nested static classes. Each of those classes lists
 * its property columns as name and optional length pairs. A shared builder turns them into string
 * columns behind the Schema and Table key columns, choosing the Max string type wherever no length
 * is given. The DependencyHash columns of the prior layout give way to PipelineSettings or
 * LoaderSettings, and the incremental settings hash gives way to IncrementalSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Pelvazo.Exceptions;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R05
{
	/// <summary>
	/// Recreates the timestamp and preview tables in their newer layouts under Staging, before the
	/// later upgrade moves them into Pelvazo.
	/// </summary>
	public class FromV2016P0R04DependencyHashesToJsonUpgrader : IWarehouseUpgrader
	{
	    /// <summary>
	    /// This upgrade applies to a warehouse at V2016P0R04.
	    /// </summary>
	    public Version FromVersion => WarehouseVersion.V2016P0R04;

		public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
	    {
		    executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(V2016P0R05WarehouseIncrementalLoadTimestampRepositoryTableSchema.TableId, V2016P0R05WarehouseIncrementalLoadTimestampRepositoryTableSchema.TableSchema, logger, default);
			// No table of this name is recreated here; the next call builds Pelvazo_PreviewTables
			// instead.
			executorContext.WarehouseCommandExecutor.DropTable(new NamedTableId("Staging", "Pelvazo_PreviewHashes"), default);
			executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(V2016P0R05PreviewTablesRepositorySchema.TableId, V2016P0R05PreviewTablesRepositorySchema.TableSchema, logger, default);
			executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(V2016P0R05SourceIncrementalLoadTimestampRepositoryTableSchema.TableId, V2016P0R05SourceIncrementalLoadTimestampRepositoryTableSchema.TableSchema, logger, default);
		}

	    /// <summary>
	    /// Name and optional length of one property column; a null Length makes the builder use the
	    /// Max string type. Both values are fixed once the object is constructed.
	    /// </summary>
	    private class V2016P0R05PropertyColumn
	    {
		    public V2016P0R05PropertyColumn(string name, int? length)
		    {
				Name = name;
			    Length = length;
		    }

			public string Name { get; private set; }

			public int? Length { get; private set; }
		}

		private static class V2016P0R05TableStateRepositorySchema
		{
			private const int PipelineNameMaxLength = 200;

			private static string SchemaColumn => nameof(IFakeWarehouseTableStateRecord.Schema);

			private static string TableColumn => nameof(IFakeWarehouseTableStateRecord.Table);

			/// <summary>
			/// Fallback type for property columns that carry no length.
			/// </summary>
			private static SqlDataType PropertyValueFormattingDataType => SqlStringDataType.Max;

			public static WarehouseTableSchema GenerateTableSchema(IEnumerable<V2016P0R05PropertyColumn> propertyColumns)
			{
				var columns = new List<WarehouseTableColumn>
				{
					new WarehouseTableColumn(SchemaColumn, new SqlStringDataType(PipelineNameMaxLength), false, false, null, null),
					new WarehouseTableColumn(TableColumn, new SqlStringDataType(PipelineNameMaxLength), false, false, null, null),
				};
				// Maps each property column to a string column: (ModifiedTime, 4000) becomes a
				// 4000-character string, while (PipelineSettings, null) falls back to
				// PropertyValueFormattingDataType, which is SqlStringDataType.Max.
				columns.AddRange(propertyColumns.Select(p => new WarehouseTableColumn(p.Name, p.Length.HasValue ? new SqlStringDataType(p.Length.Value) : PropertyValueFormattingDataType, null)));

				return new WarehouseTableSchema(columns);
			}
		}

		private static class V2016P0R05WarehouseIncrementalLoadTimestampRepositoryTableSchema
		{
			private static string ModifiedTimeColumn => nameof(IFakeWarehouseIncrementalLoadTimestampRecord.ModifiedTime);

			private static string CreatedTimeColumn => nameof(IFakeWarehouseIncrementalLoadTimestampRecord.CreatedTime);

			/// <summary>
			/// A literal name, so unlike the nameof columns it is tied to no record interface
			/// member.
			/// </summary>
			private static string PipelineSettingsColumn => "PipelineSettings";

			private static string FullLoadReasonColumn => nameof(IFakeWarehouseIncrementalLoadTimestampRecord.FullLoadReason);

			public static NamedTableId TableId => new NamedTableId("Staging", "Pelvazo_WarehouseTimestamps");

			/// <summary>
			/// Yields six columns: Schema, Table, ModifiedTime, CreatedTime, PipelineSettings and
			/// FullLoadReason.
			/// </summary>
			public static WarehouseTableSchema TableSchema => V2016P0R05TableStateRepositorySchema.GenerateTableSchema(new[]
			{
				new V2016P0R05PropertyColumn(ModifiedTimeColumn, 4000),
				new V2016P0R05PropertyColumn(CreatedTimeColumn, 4000),
				new V2016P0R05PropertyColumn(PipelineSettingsColumn, null),
				new V2016P0R05PropertyColumn(FullLoadReasonColumn, null),
			});
		}

		private static class V2016P0R05PreviewTablesRepositorySchema
		{
			private static string LoaderSettingsColumn => nameof(IFakePreviewTableRecord.LoaderSettings);

			public static NamedTableId TableId => new NamedTableId("Staging", "Pelvazo_PreviewTables");

			/// <summary>
			/// Three columns only: the Schema and Table keys plus LoaderSettings at Max length.
			/// </summary>
			public static WarehouseTableSchema TableSchema => V2016P0R05TableStateRepositorySchema.GenerateTableSchema(new[]
			{
				new V2016P0R05PropertyColumn(LoaderSettingsColumn, null),
			});
		}

		private static class V2016P0R05SourceIncrementalLoadTimestampRepositoryTableSchema
		{
			private static string TimestampValueColumn => nameof(IFakeDataSourceIncrementalLoadTimestampRecord.Timestamp);

			private static string TimestampDataTypeColumn => nameof(IFakeDataSourceIncrementalLoadTimestampRecord.DataType);

			private static string LoaderSettingsColumn => "LoaderSettings";

			private static string FullLoadReasonColumn => nameof(IFakeDataSourceIncrementalLoadTimestampRecord.FullLoadReason);

			private static string IncrementalSettingsColumn => "IncrementalSettings";

			public static NamedTableId TableId => new NamedTableId("Staging", "Pelvazo_DataSourceTimestamps");

			/// <summary>
			/// Seven columns; Timestamp and DataType are capped at 4000 characters, and
			/// LoaderSettings, IncrementalSettings and FullLoadReason use Max.
			/// </summary>
			public static WarehouseTableSchema TableSchema => V2016P0R05TableStateRepositorySchema.GenerateTableSchema(new[]
			{
				new V2016P0R05PropertyColumn(TimestampValueColumn, 4000),
				new V2016P0R05PropertyColumn(TimestampDataTypeColumn, 4000),
				new V2016P0R05PropertyColumn(LoaderSettingsColumn, null),
				new V2016P0R05PropertyColumn(IncrementalSettingsColumn, null),
				new V2016P0R05PropertyColumn(FullLoadReasonColumn, null),
			});
		}
	}
}
