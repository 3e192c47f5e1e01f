/*
 * Declares publishing and finalizing of a non-materializing pipeline's final warehouse schema.
 * Both take the warehouse context, the schema, a logger and a cancellation token.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface INonMaterializingPipelineFinalizer
    {
        /// <summary>
        /// Publishing takes the processing context but no model process options.
        /// </summary>
        void PublishFinalSchema(IProcessingContext context, IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Unlike the change tracking and materializing finalizers, Finalize takes no materialize
        /// result info.
        /// </summary>
        void FinalizeFinalSchema(IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema, WarehouseTimeStamp warehouseTimestamp, ProcessIncrementalLoadSettings processIncrementalLoadSettings, PipelineSettingSummary pipelineSettingSummary, ILogger logger, CancellationToken cancellationToken);
    }
}
