/*
 * Recreates four staging tables when upgrading from V2015P0R03: the data source and warehouse
 * timestamp tables, a table migration history table and a preview hash table. Each layout comes
 * from CurrentTableStateRepositorySchema.GenerateTableSchema, which puts the Schema and Table key
 * columns first and appends one 4000-character string column per property name. The small nested
 * classes only choose those property names, while the shared generator fixes types and order.
 * Upgrade issues the four create-or-recreate commands in sequence through the context's command
 * executor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Pelvazo.Attributes;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2015P0R03
{
	/// <summary>
	/// Upgrader for data staging tables from version V2015P0R03.
	/// </summary>
	[ListedType(typeof(IWarehouseUpgrader))]
	public class FromV2015P0R03TimestampsTablesUpgrader : IWarehouseUpgrader
	{
		/// <summary>
		/// The two timestamp tables get the same five-property layout; the last two calls pass one
		/// argument fewer.
		/// </summary>
		public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
		{
			// DataSourceTimestamps
			executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(
				new NamedTableId("Staging", "Pelvazo_DataSourceTimestamps"),
				CurrentIncrementalLoadTimestampRepositorySchema.TableSchema,
				logger,
CurrentIncrementalLoadTimestampRepositorySchema.TableSchema,
				default);

			// WarehouseTimestamps
			executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(
				new NamedTableId("Staging", "Pelvazo_WarehouseTimestamps"),
				CurrentIncrementalLoadTimestampRepositorySchema.TableSchema,
				logger,
CurrentIncrementalLoadTimestampRepositorySchema.TableSchema,
				default);

			// WarehouseTableMigrationHistory
			executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(
				new NamedTableId("Staging", "Pelvazo_WarehouseTableMigrationHistory"),
				TableMigrationStateRepositorySchema.TableSchema,
				logger,
				default);

			// PreviewHashes
			executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(
				new NamedTableId("Staging", "Pelvazo_PreviewHashes"),
				PreviewHashRepositorySchema.TableSchema,
				logger,
				default);
		}

		public Version FromVersion => WarehouseVersion.V2015P0R03;

		private static class CurrentTableStateRepositorySchema
		{
			private const int PipelineNameMaxLength = 200;

			private static string SchemaColumn => "Schema";
			private static string TableColumn => "Table";

			/// <summary>
			/// Property values here allow 4000 characters, against 200 for the Schema and Table key
			/// columns.
			/// </summary>
			private static SqlDataType PropertyValueDataType => new SqlStringDataType(4000);

			public static WarehouseTableSchema GenerateTableSchema(IEnumerable<string> propertyNames)
			{
				var columns = new List<WarehouseTableColumn>
				{
					new WarehouseTableColumn(SchemaColumn, new SqlStringDataType(PipelineNameMaxLength), false, false, default, default),
					new WarehouseTableColumn(TableColumn, new SqlStringDataType(PipelineNameMaxLength), false, false, default, default)
				};

				// Names are appended in the order given, so an empty sequence leaves a table with
				// only the two key columns.
				columns.AddRange(propertyNames.Select(p => new WarehouseTableColumn(p, PropertyValueDataType, default)));

				return new WarehouseTableSchema(columns);
			}
		}

		private static class CurrentIncrementalLoadTimestampRepositorySchema
		{
			private static string TimestampValueColumn => "Timestamp";
			private static string TimestampDataTypeColumn => "DataType";
			private static string DependencyHashColumn => "DependencyHash";
			private static string FullLoadMessageColumn => "FullLoadMessage";
			private static string IncrementalSettingsHashColumn => "IncrementalSettingsHash";

			/// <summary>
			/// Yields seven columns: Schema, Table, then Timestamp, DataType, DependencyHash,
			/// IncrementalSettingsHash and FullLoadMessage in that order.
			/// </summary>
			public static WarehouseTableSchema TableSchema => CurrentTableStateRepositorySchema.GenerateTableSchema([TimestampValueColumn, TimestampDataTypeColumn, DependencyHashColumn, IncrementalSettingsHashColumn, FullLoadMessageColumn]);
		}

		private static class TableMigrationStateRepositorySchema
		{
			private static string LastFullLoadTime => "LastFullLoadTime";
			private static string LastMigrationTime => "LastMigrationTime";

			/// <summary>
			/// Four columns: Schema, Table, LastFullLoadTime and LastMigrationTime, all of the
			/// string property type, so both times are held as text.
			/// </summary>
			public static WarehouseTableSchema TableSchema => CurrentTableStateRepositorySchema.GenerateTableSchema([LastFullLoadTime, LastMigrationTime]);
		}

		private static class PreviewHashRepositorySchema
		{
			private static string PreviewHashColumn => "PreviewHash";

			/// <summary>
			/// Three columns: Schema, Table and PreviewHash.
			/// </summary>
			public static WarehouseTableSchema TableSchema => CurrentTableStateRepositorySchema.GenerateTableSchema([PreviewHashColumn]);
		}
	}
}
