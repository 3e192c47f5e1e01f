/*
 * Publishes a history step's table through a command executor in one of two ways: for processing,
 * which takes model process options, or as a preview, which takes a preview context.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IHistoryTablePublisher
    {
        void Publish(IPipeline pipeline, IHistoryStep step, IWarehouseCommandExecutor commandExecutor, ILogger logger, ModelProcessOptions modelProcessOptions, CancellationToken cancellationToken);
        void PublishPreview(IPipeline pipeline, IHistoryStep step, IWarehouseCommandExecutor commandExecutor, ILogger logger, IPreviewContext context, CancellationToken cancellationToken);
    }
}
