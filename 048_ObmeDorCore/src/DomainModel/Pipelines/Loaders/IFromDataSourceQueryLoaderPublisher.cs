/*
 * Declares the publish step for a pipeline whose loader is a query-based source loader.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Source;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceQueryLoaderPublisher
{
    /// <summary>
    /// Runs synchronously and returns nothing. The caller supplies model process options, a logger
    /// and a token alongside the processing context.
    /// </summary>
    void Publish(
        IPipeline<IFromDataSourceQueryLoader> pipeline,
        IProcessingContext context,
        ModelProcessOptions modelProcessOptions,
        ILogger logger,
        CancellationToken cancellationToken);
}
