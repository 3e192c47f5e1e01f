/*
 * Publishes a pipeline whose loader reads from another pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromPipelineLoaderPublisher
{
    /// <summary>
    /// Unlike the source loader publishers, it takes no model process options.
    /// </summary>
    void Publish(
        IPipeline<IFromPipelineLoader> pipeline,
        IProcessingContext context,
        ILogger logger,
        CancellationToken cancellationToken);
}
