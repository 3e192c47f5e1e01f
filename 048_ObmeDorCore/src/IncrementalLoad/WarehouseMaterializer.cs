/*
 * Decides whether a warehouse table gets a full or an incremental load, records that choice in
 * materializeInfo, and hands the work to the matching materializer. A static full-load reason,
 * derived from the pipeline and final schema, is checked first. Only when there is none is the
 * stored incremental-load timestamp read through the executor. An invalid timestamp supplies its
 * own full-load reason. A valid one is passed on to the timestamp materializer. Each path sets
 * IncrementalLoad before delegating, so the caller can tell afterwards which path ran.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
	internal class WarehouseMaterializer : IWarehouseMaterializer
	{
		private readonly IWarehouseFullLoadReasonProvider _fullLoadReasonProvider;
		private readonly IWarehouseIncrementalLoadTimestampRepositoryFactory _timestampRepositoryFactory;
		private readonly IFullLoadWarehouseMaterializer _fullLoadWarehouseMaterializer;
		private readonly ITimestampWarehouseMaterializer _timestampWarehouseMaterializer;

		public WarehouseMaterializer(IWarehouseFullLoadReasonProvider fullLoadReasonProvider,
			IWarehouseIncrementalLoadTimestampRepositoryFactory timestampRepositoryFactory,
			IFullLoadWarehouseMaterializer fullLoadWarehouseMaterializer,
			ITimestampWarehouseMaterializer timestampWarehouseMaterializer)
		{
			_fullLoadReasonProvider = fullLoadReasonProvider;
			_timestampRepositoryFactory = timestampRepositoryFactory;
			_fullLoadWarehouseMaterializer = fullLoadWarehouseMaterializer;
			_timestampWarehouseMaterializer = timestampWarehouseMaterializer;
		}

		public void Materialize(IPipeline pipeline, IWarehouseCommandExecutor executor,
			ITableId sourceTable, WarehouseTableSchema finalSchema, IMaterializeContext materializeContext,
			WarehouseTimeStamp timestamp,
			ProcessIncrementalLoadSettings processIncrementalLoadSettings,
			MaterializeResultInfo materializeInfo, ILogger logger, CancellationToken cancellationToken)
		{
			// A null result means nothing in the pipeline or schema forces a full load by itself.
			var fullLoadReason = _fullLoadReasonProvider.GetStaticFullLoadReason(pipeline, finalSchema);
			if (fullLoadReason != null)
			{
				MaterializeWithFullLoad(pipeline, executor, sourceTable, finalSchema, timestamp, materializeInfo,
					fullLoadReason,
					logger, cancellationToken);
				// Returning here means a static reason skips the timestamp lookup entirely.
				return;
			}
			// The first handler sends an invalid timestamp down the full-load path, using the
			// reason the timestamp result carries. The second handler hands a valid timestamp to
			// the incremental path.
			_timestampRepositoryFactory.CreateRepository(executor)
				.RetrieveTimestamp(pipeline.WarehouseTableId, cancellationToken)
				.Switch(invalidPipelineTimestamp =>
					MaterializeWithFullLoad(pipeline, executor, sourceTable, finalSchema, timestamp, materializeInfo,
						invalidPipelineTimestamp.FullLoadReason,
						logger, cancellationToken),
					validPipelineTimestamp =>
						MaterializeWithIncrementalLoad(pipeline, executor, sourceTable, finalSchema, materializeContext, timestamp,
							validPipelineTimestamp,
							processIncrementalLoadSettings, materializeInfo,
							logger, cancellationToken));
		}

		private void MaterializeWithIncrementalLoad(IPipeline pipeline, IWarehouseCommandExecutor executor,
			ITableId sourceTable, WarehouseTableSchema finalSchema, IMaterializeContext materializeContext,
			WarehouseTimeStamp timestamp, ValidWarehousePipelineTimestamp validPipelineTimestamp,
			ProcessIncrementalLoadSettings processIncrementalLoadSettings, MaterializeResultInfo materializeInfo,
			ILogger logger, CancellationToken cancellationToken)
		{
			// The flag is set before delegating, so it already reads true even if the timestamp
			// materializer throws.
			materializeInfo.IncrementalLoad = true;
			logger.Debug("Warehouse table incremental load");
			_timestampWarehouseMaterializer.Materialize(pipeline, executor, sourceTable,
				finalSchema, materializeContext, timestamp, validPipelineTimestamp,
				processIncrementalLoadSettings, materializeInfo, logger, cancellationToken);
		}

		private void MaterializeWithFullLoad(IPipeline pipeline, IWarehouseCommandExecutor executor,
			ITableId sourceTable, WarehouseTableSchema finalSchema, WarehouseTimeStamp timestamp,
			MaterializeResultInfo materializeInfo,
			IFullLoadReason fullLoadReason, ILogger logger, CancellationToken cancellationToken)
		{
			// FullLoadReason is assigned only on this path; the incremental path never touches it.
			materializeInfo.IncrementalLoad = false;
			materializeInfo.FullLoadReason = fullLoadReason;
			logger.Debug("Warehouse table full load: {FullLoadReason}", fullLoadReason.ReasonText);
			// The full-load materializer gets no materializeContext, incremental settings or
			// materializeInfo, so those inputs only matter for incremental loads.
			_fullLoadWarehouseMaterializer.Materialize(pipeline, executor, sourceTable, finalSchema, timestamp,
				logger,
				cancellationToken);
		}
	}
}
