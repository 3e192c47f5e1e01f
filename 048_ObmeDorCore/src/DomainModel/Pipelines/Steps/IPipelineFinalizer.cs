/*
 * Declares publish and finalize for a pipeline with only the warehouse context, options, logger
 * and token. It takes none of the final schema, timestamp or load settings that the specific
 * finalizers take.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IPipelineFinalizer
    {
        void Publish(IProcessingContext processingContext, IPipeline pipeline, IWarehouseOperationContext warehouseContext, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Unlike the non-materializing finalizer, Finalize here takes materialize result info.
        /// </summary>
        void Finalize(IPipeline pipeline, IWarehouseOperationContext warehouseContext, MaterializeResultInfo materializeInfo, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken);
    }
}
