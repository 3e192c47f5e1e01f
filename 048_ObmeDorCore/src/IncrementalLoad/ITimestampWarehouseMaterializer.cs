/*
 * Materializes a pipeline from a source table into the warehouse with a final schema. It is driven
 * by a warehouse timestamp and a validated pipeline timestamp, with MaterializeResultInfo passed
 * in.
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
    public interface ITimestampWarehouseMaterializer
    {
        /// <summary>
        /// Matches IWarehouseMaterializer.Materialize parameter for parameter, except for the added
        /// ValidWarehousePipelineTimestamp.
        /// </summary>
        void Materialize(IPipeline pipeline, IWarehouseCommandExecutor executor,
            ITableId sourceTable, WarehouseTableSchema finalSchema, IMaterializeContext materializeContext,
            WarehouseTimeStamp timestamp, ValidWarehousePipelineTimestamp warehousePipelineTimestamp,
            ProcessIncrementalLoadSettings processIncrementalLoadSettings, MaterializeResultInfo materializeInfo,
            ILogger logger, CancellationToken cancellationToken);
    }
}
