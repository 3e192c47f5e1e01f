/*
 * Recreates the two staging timestamp tables, one for data source timestamps and one for warehouse
 * timestamps, with one shared column layout when upgrading from V2015P0R02. The nested schema
 * classes build that layout on demand: two key columns, Schema and Table, followed by five string
 * property columns. Upgrade keeps no state and issues the two table commands one after the other
 * through the context's command executor.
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

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2015P0R02
{
	/// <summary>
	/// Upgrader for data staging tables from version V2015P0R02.
	/// </summary>
	[ListedType(typeof(IWarehouseUpgrader))]
	public class FromV2015P0R02TimestampsTablesUpgrader : IWarehouseUpgrader
	{
		/// <summary>
		/// Both calls use the same schema, so the two tables end up with identical columns.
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
		}

		public Version FromVersion => WarehouseVersion.V2015P0R02;

		private static class CurrentIncrementalLoadTimestampRepositorySchema
		{
			private static string TimestampValueColumn => "Timestamp";
			private static string TimestampDataTypeColumn => "DataType";
			private static string DependencyHashColumn => "DependencyHash";
			private static string FullLoadMessageColumn => "FullLoadMessage";
			private static string IncrementalSettingsHashColumn => "IncrementalSettingsHash";

			/// <summary>
			/// Each read builds a new schema. Column order follows this array, not the declarations
			/// above: Schema, Table, Timestamp, DataType, DependencyHash, IncrementalSettingsHash,
			/// FullLoadMessage.
			/// </summary>
			public static WarehouseTableSchema TableSchema => CurrentTableStateRepositorySchema.GenerateTableSchema([TimestampValueColumn, TimestampDataTypeColumn, DependencyHashColumn, IncrementalSettingsHashColumn, FullLoadMessageColumn]);
			
			private static class CurrentTableStateRepositorySchema
			{
				private const int PipelineNameMaxLength = 200;

				private static string SchemaColumn => "Schema";
				private static string TableColumn => "Table";

				/// <summary>
				/// Property columns in this version hold up to 500 characters, while Schema and
				/// Table take 200.
				/// </summary>
				private static SqlDataType PropertyValueDataType => new SqlStringDataType(500);

				public static WarehouseTableSchema GenerateTableSchema(IEnumerable<string> propertyNames)
				{
					var columns = new List<WarehouseTableColumn>
					{
						new WarehouseTableColumn(SchemaColumn, new SqlStringDataType(PipelineNameMaxLength), false, false, default, default),
						new WarehouseTableColumn(TableColumn, new SqlStringDataType(PipelineNameMaxLength), false, false, default, default)
					};

					// Property columns use the three-argument constructor, unlike the two key
					// columns.
					columns.AddRange(propertyNames.Select(p => new WarehouseTableColumn(p, PropertyValueDataType, default)));

					return new WarehouseTableSchema(columns);
				}
			}
		}
	}
}
