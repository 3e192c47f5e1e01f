/*
 * Creates schema and process transforms for table-based source loaders. There is one pair for
 * normal loading and a second pair for deletes.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Helper methods for creating the common stream transforms
/// used to load data in the FromDataSourceTable type loader.
/// </summary>
public interface IFromDataSourceTableLoaderStreamTransformFactory
{
    /// <summary>
    /// Builds the schema transform from a live loader.
    /// </summary>
    IStreamSchemaTransform CreateStreamSchemaTransform(IFromDataSourceTableLoader loader);
    /// <summary>
    /// This overload takes saved loader state, so a schema transform can be built without a live
    /// loader.
    /// </summary>
    IStreamSchemaTransform CreateStreamSchemaTransform(IFromDataSourceTableLoaderState loader);

    /// <summary>
    /// Takes the data supplier and a source schema the caller has already resolved.
    /// </summary>
    IStreamProcessTransform CreateStreamProcessTransform(
        IFromDataSourceTableLoader loader,
        IDataSupplier dataSupplier,
        IPipelineTableSchema sourceSchema,
        ILogger logger);

    /// <summary>
    /// Builds the schema transform for the deletes path from the loader alone.
    /// </summary>
    IStreamSchemaTransform CreateStreamSchemaTransformForDeletes(IFromDataSourceTableLoader loader);

    /// <summary>
    /// Builds the process transform for deletes, taking the same inputs as the normal process
    /// transform.
    /// </summary>
    IStreamProcessTransform CreateStreamProcessTransformForDeletes(
        IFromDataSourceTableLoader loader,
        IDataSupplier dataSupplier,
        IPipelineTableSchema sourceSchema,
        ILogger logger);
}
