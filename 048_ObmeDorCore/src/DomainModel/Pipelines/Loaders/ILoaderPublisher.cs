/*
 * Publishes any pipeline through the untyped IPipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ILoaderPublisher
{
    /// <summary>
    /// Takes the same parameters as the typed source loader publishers, but with no loader-specific
    /// pipeline type.
    /// </summary>
    void Publish(
        IPipeline pipeline,
        IProcessingContext context,
        ModelProcessOptions modelProcessOptions,
        ILogger logger,
        CancellationToken cancellationToken);
}
