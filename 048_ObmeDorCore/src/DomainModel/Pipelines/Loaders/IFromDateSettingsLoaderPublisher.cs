/*
 * Publishes a date settings loader pipeline.
 */
using ObmeDor.Core.DomainModel.Processing;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDateSettingsLoaderPublisher
{
    /// <summary>
    /// Runs synchronously, taking a processing context, model process options, a logger and a
    /// cancellation token.
    /// </summary>
    void Publish(
        IPipeline<IFromDateSettingsLoader> pipeline,
        IProcessingContext context,
        ModelProcessOptions modelProcessOptions,
        ILogger logger,
        CancellationToken cancellationToken);
}
