/*
 * Publishes one step of a pipeline in one of two ways: for processing, through a warehouse
 * operation context with the actual load type and options, or as a preview, through a command
 * executor.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IStepPublisher
    {
        /// <summary>
        /// Processing publish also takes the processing context.
        /// </summary>
        void Publish(IProcessingContext context, IPipeline pipeline, IStep step, IWarehouseOperationContext warehouseContext, ActualLoadType actualLoadType, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Preview publish takes a preview context in place of the processing context and options.
        /// </summary>
        void PublishPreview(IPreviewContext context, IPipeline pipeline, IStep step, IWarehouseCommandExecutor executor, ILogger logger, CancellationToken cancellationToken);
    }
}
