/*
 * Publishes a pipeline whose loader is a warehouse query loader.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromWarehouseQueryLoaderPublisher
{
    /// <summary>
    /// Like the pipeline loader publisher, it takes no model process options.
    /// </summary>
    void Publish(
        IPipeline<IFromWarehouseQueryLoader> pipeline,
        IProcessingContext context,
        ILogger logger,
        CancellationToken cancellationToken);
}
