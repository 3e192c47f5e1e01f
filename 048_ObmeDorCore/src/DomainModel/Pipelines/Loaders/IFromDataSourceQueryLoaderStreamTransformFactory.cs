using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Helper methods for creating the common stream transforms
/// used to load data in the FromDataSourceQuery type loader.
/// </summary>
public interface IFromDataSourceQueryLoaderStreamTransformFactory
{
    /// <summary>
    /// Builds the schema transform from a live loader.
    /// </summary>
    IStreamSchemaTransform CreateStreamSchemaTransform(IFromDataSourceQueryLoader loader);
    /// <summary>
    /// Builds the same schema transform from editable state, so a schema can be worked out before
    /// the edits are committed.
    /// </summary>
    IStreamSchemaTransform CreateStreamSchemaTransform(IFromDataSourceQueryLoaderState loader);

    /// <summary>
    /// Builds the transform that moves the rows, working from the source schema that was already
    /// resolved.
    /// </summary>
    IStreamProcessTransform CreateStreamProcessTransform(
        IFromDataSourceQueryLoader loader,
        IPipelineTableSchema sourceSchema,
        ILogger logger);
}
