/*
 * Declares publishing and finalizing of a materializing pipeline's final warehouse schema. Both
 * share the pipeline, warehouse context, schema, logger and cancellation token.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IMaterializingPipelineFinalizer
    {
        /// <summary>
        /// Unlike the change tracking and non-materializing finalizers, publishing here takes no
        /// processing context.
        /// </summary>
        void PublishFinalSchema(IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Of the three finalizers, only this Finalize takes the pipeline's warehouse view as a
        /// table id.
        /// </summary>
        void FinalizeFinalSchema(IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema, ITableId pipelineWarehouseView, WarehouseTimeStamp timestamp, ProcessIncrementalLoadSettings processIncrementalLoadSettings, Processing.Jobs.MaterializeResultInfo materializeInfo, PipelineSettingSummary pipelineSettingSummary, ILogger logger, CancellationToken cancellationToken);
    }
}
