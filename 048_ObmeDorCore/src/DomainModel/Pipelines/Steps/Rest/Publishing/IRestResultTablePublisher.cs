/*
 * Publishes a REST step's result table through a warehouse command executor. Publish also takes
 * model process options, while PublishPreview does not. Both methods are synchronous and take a
 * logger and a cancellation token.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing
{
    public interface IRestResultTablePublisher
    {
        void Publish(IPipeline pipeline,
            IRestStep step,
            IWarehouseCommandExecutor commandExecutor,
            ModelProcessOptions modelProcessOptions,
            ILogger logger,
            CancellationToken cancellationToken);

        void PublishPreview(IPipeline pipeline, IRestStep step, IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken);
    }
}
