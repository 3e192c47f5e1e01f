/*
 * Publishes a data entry pipeline, given a processing context and model process options, with a
 * logger and a cancellation token.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataEntryLoaderPublisher
{
    void Publish(IPipeline<IFromDataEntryLoader> pipeline,
        IProcessingContext context,
        ModelProcessOptions modelProcessOptions,
        ILogger logger, CancellationToken cancellationToken);
}
