/*
 * Runs one incremental load of a warehouse table from a source table. Source rows are first
 * filtered by the pipeline timestamp into a temporary table in the pipeline's database. The load
 * type then decides whether the executor merges those rows (add and update) or only appends them.
 * A delete step against the source table follows when the settings ask for it. Each step's row
 * count is written onto the MaterializeResultInfo passed in, and all SQL work goes through the
 * supplied IWarehouseCommandExecutor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Collections;

namespace ObmeDor.Core.IncrementalLoad
{
	public class TimestampWarehouseMaterializer : ITimestampWarehouseMaterializer
	{
		private readonly ITimestampFilteredTempTableMaterializer _timestampFilteredTempTableMaterializer;
		private readonly ILookupColumnIdsFromAddOnlyPipelinesGenerator _lookupColumnIdsFromAddOnlyPipelinesGenerator;
		private readonly IViewFinalizer _viewFinalizer;
		private readonly IPipelineParametersProvider _pipelineParametersProvider;

		public TimestampWarehouseMaterializer(
			ITimestampFilteredTempTableMaterializer timestampFilteredTempTableMaterializer,
			ILookupColumnIdsFromAddOnlyPipelinesGenerator lookupColumnIdsFromAddOnlyPipelinesGenerator,
			IViewFinalizer viewFinalizer,
			IPipelineParametersProvider pipelineParametersProvider)
		{
			_timestampFilteredTempTableMaterializer = timestampFilteredTempTableMaterializer;
			_lookupColumnIdsFromAddOnlyPipelinesGenerator = lookupColumnIdsFromAddOnlyPipelinesGenerator;
			_viewFinalizer = viewFinalizer;
			_pipelineParametersProvider = pipelineParametersProvider;
		}
		public void Materialize(
			IPipeline pipeline,
			IWarehouseCommandExecutor executor,
			ITableId sourceTable,
			WarehouseTableSchema finalSchema,
			IMaterializeContext materializeContext,
			WarehouseTimeStamp timestamp,
			ValidWarehousePipelineTimestamp warehousePipelineTimestamp,
			ProcessIncrementalLoadSettings processIncrementalLoadSettings,
			MaterializeResultInfo materializeInfo,
			ILogger logger, CancellationToken cancellationToken)
		{
			// Checked first, so a schema without key columns fails before any temp table is
			// filled.
			if (finalSchema.KeyColumns().None())
			{
				throw new InvalidOperationException("Must have at least one key column for incremental load");
			}

			// Receives the timestamp-filtered rows that the merge or add step then reads; it is
			// created in the derived pipeline's database.
			var currentTable = new WarehouseIncrementalLoadTempTable(pipeline.DerivedPipelineName.Database);

			// The returned count is the number of candidate rows placed in the temp table,
			// recorded before the merge or add runs.
			materializeInfo.IncrementalCandidateRows = _timestampFilteredTempTableMaterializer.MaterializeToTempTableForTable(
				pipeline, executor, currentTable, sourceTable, finalSchema, warehousePipelineTimestamp, materializeContext,
				processIncrementalLoadSettings, _pipelineParametersProvider, _viewFinalizer,
				logger, cancellationToken);

			var warehouseTable = pipeline.WarehouseTableId;
			switch (processIncrementalLoadSettings.IncrementalLoadType)
			{
				case ProcessIncrementalLoadType.AddAndUpdate:
					materializeInfo.IncrementalUpdatedRows = IncrementalMerge(pipeline, executor, warehouseTable, currentTable, finalSchema, timestamp, logger, cancellationToken);
					break;
				case ProcessIncrementalLoadType.AddOnly:
					materializeInfo.IncrementalAddedRows = IncrementalAdd(executor, warehouseTable, currentTable, finalSchema, timestamp, logger, cancellationToken);
					break;
				// A full load must not reach this class; it throws rather than treating the rows
				// as an incremental batch.
				case ProcessIncrementalLoadType.FullLoad:
					throw new InvalidOperationException();
				default: throw new ArgumentOutOfRangeException(nameof(ProcessIncrementalLoadSettings.IncrementalLoadType));
			}

			// Deletes are given the source table rather than the temp table, which holds only rows
			// that passed the timestamp filter; this step runs after the merge or add.
			if (processIncrementalLoadSettings.SynchronizeDeletes)
			{
				materializeInfo.IncrementalDeletedRows = IncrementalDelete(executor, warehouseTable, sourceTable, finalSchema, logger, cancellationToken);
			}
		}

		/// <summary>
		/// Appends temp-table rows through the executor and logs the count; Materialize calls it
		/// only for AddOnly loads.
		/// </summary>
		private static long IncrementalAdd(IWarehouseCommandExecutor executor, ITableId warehouseTable, ITableId currentTable, WarehouseTableSchema currentSchema, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
		{
			var rowsAdded = executor.IncrementalAdd(warehouseTable, currentTable, currentSchema, timestamp, logger, cancellationToken);
			logger.Debug("Warehouse table add-only incremental load: Rows added: {RowsAdded}", rowsAdded);
			return rowsAdded;
		}

		private long IncrementalMerge(IPipeline pipeline, IWarehouseCommandExecutor executor, ITableId warehouseTable, ITableId currentTable, WarehouseTableSchema currentSchema, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
		{
			// With the AddOnlyLookupChanges switch off an empty set is passed, so the merge
			// receives no column ids from add-only pipelines.
			var addOnlyForeignKeys = ModellerCoreSwitch.AddOnlyLookupChanges.Enabled ? _lookupColumnIdsFromAddOnlyPipelinesGenerator.FindColumnIdsFromPipeline(pipeline) : new HashSet<ColumnId>();
			var rowsMerged = executor.IncrementalMerge(warehouseTable, currentTable, currentSchema, timestamp, logger, addOnlyForeignKeys, cancellationToken);
			logger.Debug("Warehouse table incremental load: Rows added/updated: {RowsMerged}", rowsMerged);
			return rowsMerged;
		}

		/// <summary>
		/// The startingTable parameter receives the source table from Materialize; the returned
		/// count is stored as IncrementalDeletedRows.
		/// </summary>
		private static long IncrementalDelete(IWarehouseCommandExecutor executor, ITableId warehouseTable, ITableId startingTable, WarehouseTableSchema currentSchema, ILogger logger, CancellationToken cancellationToken)
		{
			var rowsDeleted = executor.IncrementalDelete(warehouseTable, startingTable, currentSchema, logger, cancellationToken);
			logger.Debug("Warehouse table incremental load: Rows deleted: {RowsDeleted}", rowsDeleted);
			return rowsDeleted;
		}
	}
}
