/*
 * Rebuilds a warehouse table from scratch. It builds a select over the source table that stamps
 * rows for the given timestamp, has the executor materialize the pipeline's warehouse table from
 * that select, and then records the timestamp as the table's last full-load time in its migration
 * history.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
	[SingleInstance(As = new[] {typeof(IFullLoadWarehouseMaterializer)})]
	public class FullLoadWarehouseMaterializer : IFullLoadWarehouseMaterializer
	{
		private readonly INewTimestampsQueryBuilder _newTimestampsQueryBuilder;
		private readonly IWarehouseTableMigrationHistoryRepositoryFactory _migrationHistoryRepositoryFactory;

		public FullLoadWarehouseMaterializer(
			INewTimestampsQueryBuilder newTimestampsQueryBuilder,
			IWarehouseTableMigrationHistoryRepositoryFactory migrationHistoryRepositoryFactory)
		{
			_newTimestampsQueryBuilder = newTimestampsQueryBuilder;
			_migrationHistoryRepositoryFactory = migrationHistoryRepositoryFactory;
		}

		public void Materialize(IPipeline pipeline, IWarehouseCommandExecutor executor,
			ITableId sourceTable, WarehouseTableSchema finalSchema,
			WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
		{
			// The target is the pipeline's warehouse table; sourceTable is only the side that is
			// read from.
			var tableId = pipeline.WarehouseTableId;
			var selectStatement = _newTimestampsQueryBuilder
				.BuildQueryForMaterializeWithNewTimestamps(sourceTable,finalSchema, timestamp);
			executor.MaterializeTable(tableId, selectStatement, finalSchema, logger, cancellationToken);
			// This runs only after MaterializeTable returns, so if materialization throws, the
			// recorded full-load time stays unchanged. The repository is built on the same
			// executor that ran the load.
			_migrationHistoryRepositoryFactory
				.CreateRepository(executor)
				.SetLastFullLoadProcessTime(timestamp, tableId);
		}
	}
}
