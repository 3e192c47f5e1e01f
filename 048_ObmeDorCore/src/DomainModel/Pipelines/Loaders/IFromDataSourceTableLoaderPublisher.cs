/*
 * Publishes table-based source loader pipelines through two entry points that take identical
 * parameters.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Source;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceTableLoaderPublisher
{
    /// <summary>
    /// Performs the standard publish for the pipeline, using the processing context and model
    /// process options.
    /// </summary>
    void Publish(
        IPipeline<IFromDataSourceTableLoader> pipeline,
        IProcessingContext context,
        ModelProcessOptions modelProcessOptions,
        ILogger logger,
        CancellationToken cancellationToken);

    /// <summary>
    /// Takes exactly the same parameters as Publish, and callers pick this entry point when
    /// existing output should be ignored.
    /// </summary>
    void PublishAndIgnoreExisting(
        IPipeline<IFromDataSourceTableLoader> pipeline,
        IProcessingContext context,
        ModelProcessOptions modelProcessOptions,
        ILogger logger,
        CancellationToken cancellationToken);
}
