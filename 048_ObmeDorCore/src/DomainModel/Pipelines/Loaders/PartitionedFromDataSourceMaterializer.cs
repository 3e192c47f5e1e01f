/*
 * Writes one staging partition of streamed source rows into the warehouse, either directly or
 * through a temporary incremental-load table that keeps existing timestamps. Materialize converts
 * the stream's schema to a plain DataTable schema and passes it to the executor's partition
 * populate call. MaterializeWithPreservedTimestamps prepares a temp table from the staging table
 * id and fills it through the injected table populator. It then merges existing timestamps into
 * the temp table and copies its columns into the staging partition with an insert-select. Both
 * paths tag log output with a readable date range for the partition.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using Serilog.Context;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	[SingleInstance(As = [typeof(IPartitionedFromDataSourceMaterializer)])]
	public class PartitionedFromDataSourceMaterializer(
		ITablePopulator tablePopulator) : IPartitionedFromDataSourceMaterializer
	{
		private readonly ITablePopulator _tablePopulator = tablePopulator;

		public long Materialize(
			PartitionLoadInfo partitionLoadInfo,
			IWarehouseCommandExecutor executor,
			StagingPartitionDefinition partitionDefinition,
			ITableId tableId,
			IStreamDataTable dataTable,
			ILogger logger,
			CancellationToken cancellationToken)
		{
			// Disposing at method exit removes the property, so only messages logged during this
			// call carry the partition range.
			using var u0 = LogContext.PushProperty("CurrentPartition", GetPartitionLog(partitionDefinition));
			// Columns keep their database names and are mapped to SQL data types, and the stream's
			// rows are handed over as they are.
			return executor.PopulateTablePartition(tableId, new DataTable(new DataTableSchema(from c in dataTable.Schema.Columns
																				select new DataRowColumn(c.Name.Database, c.DataType.ToSqlDataType())), dataTable.Rows), partitionDefinition, partitionLoadInfo, logger, cancellationToken);
		}

		public long MaterializeWithPreservedTimestamps(
			ISourceTableMaterializationDefinition materializationDefinition,
			PartitionLoadInfo partitionLoadInfo,
			IWarehouseCommandExecutor executor,
			StagingPartitionDefinition partitionDefinition,
			ISourceMaterializedTableId stagingTableId,
			IStreamDataTable dataTable,
			WarehouseTableSchema schema,
			HashSet<ColumnId> columnsToExcludeFromTimestamp,
			ILogger logger,
			CancellationToken cancellationToken)
		{
			using var u0 = LogContext.PushProperty("CurrentPartition", GetPartitionLog(partitionDefinition));

			var tempTable = new SourceIncrementalLoadTempTable(stagingTableId);
			try
			{
				// The temp table is renamed if required, then created or recreated with the
				// staging schema, and then recorded on the definition.
				materializationDefinition.RenameIncrementalLoadTableIfRequired(tempTable, executor, logger, cancellationToken);
				executor.CreateOrRecreateTable(tempTable, schema, logger, cancellationToken);
				materializationDefinition.RecordIncrementalLoadTable(tempTable, executor);

				var rowsCopied = _tablePopulator.Populate(
					partitionLoadInfo.MaterializeInfo,
					executor,
					tempTable,
					dataTable,
					logger,
					cancellationToken);


				logger.Debug("Partition incremental load: Rows copied to temp table: {RowsCopied}", rowsCopied);
				// Existing timestamps are merged from the staging table into the temp rows, with
				// the given columns excluded, before the partition is repopulated.
				executor.MergeExistingTimestamps(tempTable, stagingTableId, schema, columnsToExcludeFromTimestamp, logger, cancellationToken);

				return MergeTimestampsAndPopulate(stagingTableId, tempTable, schema, executor, partitionDefinition, logger, cancellationToken);
			}
			finally
			{
				// This runs on success or failure unless the switch keeps these tables, and
				// CancellationToken.None lets the drop proceed even after the load was cancelled.
				if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
				{
					executor.DropTable(tempTable, CancellationToken.None);
				}
			}
		}

		private static long MergeTimestampsAndPopulate(
			ITableId stagingTableId,
			ITableId sourceTableId,
			WarehouseTableSchema schema,
			IWarehouseCommandExecutor commandExecutor,
			StagingPartitionDefinition partitionDefinition,
			ILogger logger,
			CancellationToken cancellationToken)
		{
			var sourceTable = new QTable(sourceTableId);
			// Every schema column, qualified by the temp table, is selected by name in schema
			// order.
			var insertSelect = new QSelect(sourceTable);
			insertSelect.AddColumns(
				schema.Columns.Select(
					column => new QColumn(column.Name) { Table = sourceTable }));

			return commandExecutor.PopulateTablePartition(stagingTableId, insertSelect, partitionDefinition, logger, cancellationToken);
		}

		private static string GetPartitionLog(StagingPartitionDefinition partition)
		{
			return $"Partition {GetPartitionLogRange(partition.Start, partition.End)}";
		}

		private static string GetPartitionLogRange(DateTime? start, DateTime? end)
		{
			// A missing start gives "up to", a missing end gives "from", and both missing give
			// "all data"; dates use the invariant short format.
			return (start, end) switch
			{
				(null, null) => "all data",
				(null, _) => $"up to {end!.Value.ToString("d", CultureInfo.InvariantCulture)}",
				(_, null) => $"from {start!.Value.ToString("d", CultureInfo.InvariantCulture)}",
				_ => $"for {start!.Value.ToString("d", CultureInfo.InvariantCulture)} to {end!.Value.ToString("d", CultureInfo.InvariantCulture)}",
			};
		}
	}
}
