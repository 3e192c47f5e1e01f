/*
 * Materializes a pipeline from a source table into the warehouse using a final schema, a
 * WarehouseTimeStamp and process incremental load settings. Result info, a logger and a
 * cancellation token go in with each call.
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
    public interface IWarehouseMaterializer
    {
        /// <summary>
        /// Same as ITimestampWarehouseMaterializer.Materialize, but without the
        /// ValidWarehousePipelineTimestamp parameter.
        /// </summary>
        void Materialize(IPipeline pipeline, IWarehouseCommandExecutor executor,
            ITableId sourceTable, WarehouseTableSchema finalSchema, IMaterializeContext materializeContext,
            WarehouseTimeStamp timestamp, ProcessIncrementalLoadSettings processIncrementalLoadSettings, MaterializeResultInfo materializeInfo,
            ILogger logger, CancellationToken cancellationToken);
    }
}
