/*
 * Drops published warehouse relationships that point at tables the model's pipelines materialize
 * as warehouse tables. PerformAction runs the cleanup through the retryable operation runner. Each
 * attempt collects table ids from every pipeline whose derived materialization mode is Table,
 * resolves them through the command executor's schema info, and hands them to the relationship
 * dropper. A WarehouseException that escapes the runner is logged and stored in Exception, which
 * makes IsInError true.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class CleanWarehouseRelationshipsJob : Job, ICleanWarehouseRelationshipsJob
{
	private readonly IReadOnlyModel model;
	private readonly IDataMigrationRetryableOperationRunner retryableOperationRunner;
	private readonly IWarehouseOperationContext warehouseOperationContext;
	private readonly IPublishedWarehouseRelationshipDropper publishedWarehouseRelationshipDropper;

	public CleanWarehouseRelationshipsJob(IReadOnlyModel model, IDataMigrationRetryableOperationRunner retryableOperationRunner, IWarehouseOperationContext warehouseOperationContext,
		IPublishedWarehouseRelationshipDropper publishedWarehouseRelationshipDropper)
	{
		this.model = model;
		this.retryableOperationRunner = retryableOperationRunner;
		this.warehouseOperationContext = warehouseOperationContext;
		this.publishedWarehouseRelationshipDropper = publishedWarehouseRelationshipDropper;
	}

	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

	public Exception Exception { get; private set; }

	/// <summary>
	/// Failure is reported through the stored exception, not by rethrowing, so only a caught
	/// WarehouseException marks this job as in error.
	/// </summary>
	protected override bool IsInError => Exception != null;

	protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
	{
		try
		{
			logger.Debug("Cleaning up warehouse relationships");

			// The lambda uses the token the runner supplies, so the table list is rebuilt inside
			// each attempt; exceptions other than WarehouseException are not caught here and
			// propagate.
			retryableOperationRunner.RunWithRetry(ct => CleanupPublishedRelationships(warehouseOperationContext.CommandExecutor, logger, ct), logger, cancellationToken);

			logger.Debug("Finished cleaning up warehouse relationships");
		}
		catch (WarehouseException ex)
		{
			logger.Warning(ex, "An error occurred while cleaning up relationships from the warehouse");
			Exception = ex;
		}
	}

	private void CleanupPublishedRelationships(IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken)
	{
		IEnumerable<NamedTableId> warehouseTableIds = GetWarehouseTableIds();

		publishedWarehouseRelationshipDropper.DropRelationshipsThatReferenceTables(warehouseTableIds, commandExecutor, logger, cancellationToken);
	}

	private IEnumerable<NamedTableId> GetWarehouseTableIds()
	{
		// The query is lazy: pipeline lookup and schema resolution run only when the dropper
		// enumerates it, which puts them inside the retried attempt.
		return model.AllPipelines.SelectMany(CreatedWarehouseTables).Select(tableId => warehouseOperationContext.CommandExecutor.SchemaInfo.Resolve(tableId));
	}

	private static IEnumerable<IWarehouseTableId> CreatedWarehouseTables(IPipeline pipeline)
	{
		// Only Table mode yields an id; View and TrackChanges yield none. Any other mode throws
		// ArgumentOutOfRangeException, which the WarehouseException catch does not handle.
		return pipeline.GetDerivedMaterializationMode() switch
		{
			WarehouseMaterializationMode.Table => new[] { pipeline.WarehouseTableId },
			WarehouseMaterializationMode.View => Array.Empty<IWarehouseTableId>(),
			WarehouseMaterializationMode.TrackChanges => Array.Empty<IWarehouseTableId>(),
			_ => throw new ArgumentOutOfRangeException("GetDerivedMaterializationMode")
		};
	}
}
