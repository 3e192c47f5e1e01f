/*
 * Declares two operations on a change-tracking pipeline's final warehouse schema, one to publish
 * it and one to finalize it. Both take the pipeline, the warehouse operation context, the final
 * schema, the model process options, a logger and a cancellation token.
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
    public interface IChangeTrackingPipelineFinalizer
    {
        /// <summary>
        /// Publishing alone also takes the processing context.
        /// </summary>
        void PublishFinalSchema(IProcessingContext context, IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Finalizing alone takes a warehouse timestamp, incremental load settings, the materialize
        /// result info and a pipeline setting summary.
        /// </summary>
        void FinalizeFinalSchema(IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema, WarehouseTimeStamp timestamp, ProcessIncrementalLoadSettings processIncrementalLoadSettings, Processing.Jobs.MaterializeResultInfo materializeInfo, ModelProcessOptions modelProcessOptions, PipelineSettingSummary pipelineSettingSummary, ILogger logger, CancellationToken cancellationToken);
    }
}
