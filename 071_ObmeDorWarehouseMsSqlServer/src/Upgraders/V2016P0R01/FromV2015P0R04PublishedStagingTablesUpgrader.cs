/*
 * Splits the single published-tables staging repository into two new repositories and removes what
 * the old layout left behind, when upgrading from V2015P0R04. Upgrade first reads every row of the
 * old table into memory. It then creates the warehouse table repository and the staging tables
 * repository, filling each from the rows that carry the matching names. Next it drops the staging
 * tables named in the old rows, and it drops the old repository last. Every pass reads the
 * in-memory copy, so the old table must be queried before that final drop. The nested schema
 * classes hold table ids, column names and layouts for the old and new tables.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R01
{
	/// <summary>
	/// Upgrader for data staging tables from version V2015P0R04 to V2016P0R01.
	/// </summary>
	[ListedType(typeof(IWarehouseUpgrader))]
	public class FromV2015P0R04PublishedStagingTablesUpgrader : IWarehouseUpgrader
	{
		public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
		{
			// Read once and reused: the three passes below share this copy, and the old table
			// cannot be reread after the final drop.
			IDataTable existingPublishedTables = GetExistingPublishedTables(executorContext.WarehouseCommandExecutor);
			CreatePublishedWarehouseTableRepository(executorContext.WarehouseCommandExecutor, existingPublishedTables, logger);
			CreatePublishedStagingTablesRepository(executorContext.WarehouseCommandExecutor, existingPublishedTables, logger);
			// Drops the tables named in StagingSchemaName and StagingTableName; the preview
			// staging names were copied above and their tables are not dropped here.
			DropPublishedStagingTables(executorContext.WarehouseCommandExecutor, existingPublishedTables);
			// Must stay last, after every pass has used the copied rows.
			executorContext.WarehouseCommandExecutor.DropTable(OldPipelinePublishedTableRepositorySchema.TableId, default);
		}

		public Version FromVersion => WarehouseVersion.V2015P0R04;

		private static IDataTable GetExistingPublishedTables(IWarehouseCommandExecutor executor)
		{
			QSelect qSelect = new QSelect(OldPipelinePublishedTableRepositorySchema.TableId);
			IDataTable dataTable = executor.ExecuteTableQuery(qSelect, default);
			// ToList pulls all rows into a list now, so each later pass walks the same rows.
			return new ObmeDor.Core.Relational.DataTable(dataTable.Schema, dataTable.Rows.ToList());
		}

		/// <summary>
		/// A row yields one insert only when both warehouse names are present; a row with either
		/// name DBNull or null is skipped, so an old table without such rows leaves the new table
		/// empty.
		/// </summary>
		private static void CreatePublishedWarehouseTableRepository(IWarehouseCommandExecutor executor, IDataTable existingPublishedTables, ILogger logger)
		{
			executor.CreateOrRecreateTable(
				NewPipelinePublishedWarehouseTableRepositorySchema.TableId,
				NewPipelinePublishedWarehouseTableRepositorySchema.TableSchema,
				logger,
				default);

			// Ordinals are resolved once by name, before the loop, and reused for every row.
			var pipelineIdOrdinal = existingPublishedTables.Schema.Ordinal(CurrentPipelineStateRepositorySchema.PipelineIdColumn);
			var warehouseSchemaOrdinal = existingPublishedTables.Schema.Ordinal(OldPipelinePublishedTableRepositorySchema.WarehouseSchemaNameColumn);
			var warehouseTableOrdinal = existingPublishedTables.Schema.Ordinal(OldPipelinePublishedTableRepositorySchema.WarehouseTableNameColumn);

			existingPublishedTables.Rows.ForEach(row =>
			{
				var warehouseSchemaName = row[warehouseSchemaOrdinal];
				var warehouseTableName = row[warehouseTableOrdinal];

				// Only migrate rows that has a published warehouse table
				if (!warehouseSchemaName.IsDbNullOrNull() && !warehouseTableName.IsDbNullOrNull())
				{
					QInsert qInsert = new QInsert(NewPipelinePublishedWarehouseTableRepositorySchema.TableId);
					// The pipeline id is copied and written with the Guid string type of the new
					// PipelineId column; the names use the 500-character property type that
					// GenerateTableSchema gives those columns.
					qInsert.AddColumnValuePair(new QColumn(CurrentPipelineStateRepositorySchema.PipelineIdColumn), new QLiteral(CurrentPipelineStateRepositorySchema.PipelineIdDataType, row[pipelineIdOrdinal]));
					qInsert.AddColumnValuePair(new QColumn(NewPipelinePublishedWarehouseTableRepositorySchema.WarehouseSchemaNameColumn), new QLiteral(CurrentPipelineStateRepositorySchema.PropertyValueDataType, warehouseSchemaName));
					qInsert.AddColumnValuePair(new QColumn(NewPipelinePublishedWarehouseTableRepositorySchema.WarehouseTableNameColumn), new QLiteral(CurrentPipelineStateRepositorySchema.PropertyValueDataType, warehouseTableName));

					executor.ExecuteNonQuery(qInsert, default);
				}
			});
		}

		/// <summary>
		/// Example: an old row with both preview staging names set gives one row here, carrying its
		/// PipelineId and the two preview names; a row with either preview name missing gives none,
		/// even if it was copied to the warehouse table repository.
		/// </summary>
		private static void CreatePublishedStagingTablesRepository(IWarehouseCommandExecutor executor, IDataTable existingPublishedTables, ILogger logger)
		{
			executor.CreateOrRecreateTable(
				NewPipelinePublishedStagingTablesRepositorySchema.TableId,
				NewPipelinePublishedStagingTablesRepositorySchema.TableSchema,
				logger,
				default);

			var pipelineIdOrdinal = existingPublishedTables.Schema.Ordinal(CurrentPipelineStateRepositorySchema.PipelineIdColumn);
			var previewStagingSchemaOrdinal = existingPublishedTables.Schema.Ordinal(OldPipelinePublishedTableRepositorySchema.PreviewStagingSchemaNameColumn);
			var previewStagingNameOrdinal = existingPublishedTables.Schema.Ordinal(OldPipelinePublishedTableRepositorySchema.PreviewStagingTableNameColumn);

			existingPublishedTables.Rows.ForEach(row =>
			{
				// Only migrate rows that has a published staging table
				var previewStagingSchemaName = row[previewStagingSchemaOrdinal];
				var previewStagingTableName = row[previewStagingNameOrdinal];

				if (!previewStagingSchemaName.IsDbNullOrNull() && !previewStagingTableName.IsDbNullOrNull())
				{
					QInsert qInsert = new QInsert(NewPipelinePublishedStagingTablesRepositorySchema.TableId);
					qInsert.AddColumnValuePair(
						new QColumn(NewPipelineDataSupplierRepositorySchema.PipelineIdColumn),
						new QLiteral(NewPipelineDataSupplierRepositorySchema.PipelineIdDataType, row[pipelineIdOrdinal]));

					// Every migrated row gets string.Empty in DataSourceId and SourceTableId, so
					// these two columns carry the same value on all rows written here.
					qInsert.AddColumnValuePair(
						new QColumn(NewPipelineDataSupplierRepositorySchema.DataSourceIdColumn),
						new QLiteral(NewPipelineDataSupplierRepositorySchema.DataSourceIdDataType, string.Empty));

					qInsert.AddColumnValuePair(
						new QColumn(NewPipelineDataSupplierRepositorySchema.SourceTableIdColumn),
						new QLiteral(NewPipelineDataSupplierRepositorySchema.PipelineIdDataType, string.Empty));

					// Only the preview staging names are copied; StagingSchemaName and
					// StagingTableName get no value in this insert.
					qInsert.AddColumnValuePair(
						new QColumn(NewPipelinePublishedStagingTablesRepositorySchema.PreviewStagingSchemaColumnName),
						new QLiteral(NewPipelineDataSupplierRepositorySchema.PropertyValueDataType, previewStagingSchemaName));

					qInsert.AddColumnValuePair(
						new QColumn(NewPipelinePublishedStagingTablesRepositorySchema.PreviewStagingTableColumnName),
						new QLiteral(NewPipelineDataSupplierRepositorySchema.PropertyValueDataType, previewStagingTableName));
					
					executor.ExecuteNonQuery(qInsert, default);
				}
			});
		}

		/// <summary>
		/// Each old row with both staging names present drops that table; rows with either name
		/// DBNull or null are skipped. The casts expect both values to be strings.
		/// </summary>
		private static void DropPublishedStagingTables(IWarehouseCommandExecutor executor, IDataTable existingPublishedTables)
		{
			var stagingSchemaOrdinal = existingPublishedTables.Schema.Ordinal(OldPipelinePublishedTableRepositorySchema.StagingSchemaNameColumn);
			var stagingTableOrdinal = existingPublishedTables.Schema.Ordinal(OldPipelinePublishedTableRepositorySchema.StagingTableNameColumn);

			existingPublishedTables.Rows.ForEach(row =>
			{
				var stagingSchemaName = row[stagingSchemaOrdinal];
				var stagingTableName = row[stagingTableOrdinal];

				if (!stagingSchemaName.IsDbNullOrNull() && !stagingTableName.IsDbNullOrNull())
				{
					executor.DropTable(
						new NamedTableId(
							(string)stagingSchemaName,
							(string)stagingTableName), default);
				}
			});
		}

		/// <summary>
		/// Layout of the source table read by GetExistingPublishedTables and dropped last by
		/// Upgrade; only the column names the three passes use are listed.
		/// </summary>
		private static class OldPipelinePublishedTableRepositorySchema
		{
			public static NamedTableId TableId => new NamedTableId("Staging", "Pelvazo_PipelinePublishedTables");

			internal static string PreviewStagingSchemaNameColumn => "PreviewStagingSchemaName";
			internal static string PreviewStagingTableNameColumn => "PreviewStagingTableName";
			internal static string StagingSchemaNameColumn => "StagingSchemaName";
			internal static string StagingTableNameColumn => "StagingTableName";
			internal static string WarehouseSchemaNameColumn => "WarehouseSchemaName";
			internal static string WarehouseTableNameColumn => "WarehouseTableName";
		}
		
		private static class NewPipelinePublishedWarehouseTableRepositorySchema
		{
			public static NamedTableId TableId => new NamedTableId("Staging", "Pelvazo_PipelinePublishedWarehouseTables");
			internal static string WarehouseSchemaNameColumn => "WarehouseSchemaName";
			internal static string WarehouseTableNameColumn => "WarehouseTableName";
			/// <summary>
			/// Three columns: PipelineId, WarehouseSchemaName and WarehouseTableName, the last two
			/// as 500-character strings.
			/// </summary>
			public static WarehouseTableSchema TableSchema => CurrentPipelineStateRepositorySchema.GenerateTableSchema([
				WarehouseSchemaNameColumn,
				WarehouseTableNameColumn]);
		}

		/// <summary>
		/// Builds the warehouse table repository layout: a PipelineId key column of the Guid string
		/// type, then one 500-character string column per property name. Its PipelineId name also
		/// locates the id column in the old table.
		/// </summary>
		private static class CurrentPipelineStateRepositorySchema
		{
			internal const string PipelineIdColumn = "PipelineId";

			internal static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;

			internal static readonly SqlDataType PropertyValueDataType = new SqlStringDataType(500);

			public static WarehouseTableSchema GenerateTableSchema(IEnumerable<string> propertyNames)
			{
				var columns = new List<WarehouseTableColumn>
				{
					new WarehouseTableColumn(PipelineIdColumn, PipelineIdDataType, false, false, default, default)
				};

				columns.AddRange(propertyNames.Select(p => new WarehouseTableColumn(p, PropertyValueDataType, default)));

				return new WarehouseTableSchema(columns);
			}
		}

		/// <summary>
		/// Seven columns: the three id columns from NewPipelineDataSupplierRepositorySchema, then
		/// StagingSchemaName, StagingTableName, PreviewStagingSchemaName and
		/// PreviewStagingTableName as 4000-character strings.
		/// </summary>
		private static class NewPipelinePublishedStagingTablesRepositorySchema
		{
			public static NamedTableId TableId => new NamedTableId("Staging", "Pelvazo_PipelinePublishedStagingTables");

			private static string StagingSchemaColumnName => "StagingSchemaName";
			private static string StagingTableColumnName => "StagingTableName";
			internal static string PreviewStagingSchemaColumnName => "PreviewStagingSchemaName";
			internal static string PreviewStagingTableColumnName => "PreviewStagingTableName";

			public static WarehouseTableSchema TableSchema => NewPipelineDataSupplierRepositorySchema.GenerateTableSchema([
				StagingSchemaColumnName,
				StagingTableColumnName,
				PreviewStagingSchemaColumnName,
				PreviewStagingTableColumnName
			]);
		}

		/// <summary>
		/// Layout for the staging tables repository: PipelineId and DataSourceId of the Guid string
		/// type, SourceTableId and every property column as 4000-character strings.
		/// </summary>
		private static class NewPipelineDataSupplierRepositorySchema
		{
			private const int PropertyMaxLength = 4000;
			internal static string PipelineIdColumn => "PipelineId";
			internal static string DataSourceIdColumn => "DataSourceId";
			internal static string SourceTableIdColumn => "SourceTableId";

			internal static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;
			internal static readonly SqlDataType DataSourceIdDataType = SqlStringDataType.Guid;

			/// <summary>
			/// SourceTableId shares the 4000-character type of the property columns.
			/// </summary>
			private static SqlDataType SourceTableIdColumnDataType => PropertyValueDataType;
			internal static SqlDataType PropertyValueDataType => new SqlStringDataType(PropertyMaxLength);

			public static WarehouseTableSchema GenerateTableSchema(IEnumerable<string> propertyNames)
			{
				var columns = new List<WarehouseTableColumn>
				{
					new WarehouseTableColumn(PipelineIdColumn, PipelineIdDataType, false, false, default, default),
					new WarehouseTableColumn(DataSourceIdColumn, DataSourceIdDataType, false, false, default, default),
					new WarehouseTableColumn(SourceTableIdColumn, SourceTableIdColumnDataType, false, false, default, default),
				};

				// Property columns follow the three id columns in the order the names are given.
				columns.AddRange(propertyNames.Select(p => new WarehouseTableColumn(p, PropertyValueDataType, default)));

				return new WarehouseTableSchema(columns);
			}
		}
	}
}
