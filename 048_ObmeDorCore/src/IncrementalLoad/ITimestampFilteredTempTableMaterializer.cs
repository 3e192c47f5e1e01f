/*
 * Two ways to fill a WarehouseIncrementalLoadTempTable, each returning a long. One reads from a
 * source table id, the other from a source query with change tracking columns. Both take the
 * pipeline, executor, target schema, a validated pipeline timestamp, the materialize context, the
 * process incremental load settings and a parameters provider.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface ITimestampFilteredTempTableMaterializer
    {
        /// <summary>
        /// Only this overload takes an IViewFinalizer; the change tracking overload does not.
        /// </summary>
        long MaterializeToTempTableForTable(IPipeline pipeline, IWarehouseCommandExecutor executor,
            WarehouseIncrementalLoadTempTable tempTable, ITableId sourceTable, WarehouseTableSchema schema,
            ValidWarehousePipelineTimestamp warehousePipelineTimestamp, IMaterializeContext materializeContext,
            ProcessIncrementalLoadSettings processIncrementalLoadSettings,
            IPipelineParametersProvider pipelineParametersProvider, IViewFinalizer viewFinalizer,
            ILogger logger, CancellationToken cancellationToken);

        /// <summary>
        /// Reads from a QSelect instead of a table id and also needs ChangeTrackingColumns.
        /// </summary>
        long MaterializeToTempTableForChangeTracking(IPipeline pipeline, IWarehouseCommandExecutor executor,
            WarehouseIncrementalLoadTempTable tempTable, QSelect sourceQuery, WarehouseTableSchema schema,
            ValidWarehousePipelineTimestamp warehousePipelineTimestamp,
            IMaterializeContext materializeContext, ProcessIncrementalLoadSettings processIncrementalLoadSettings,
            IPipelineParametersProvider pipelineParametersProvider, ChangeTrackingColumns changeTrackingColumns, ILogger logger,
            CancellationToken cancellationToken);
    }
}
