/*
 * Derives staging schemas for table-based source loaders from an initial stream schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceTableStagingSchemaTransformer
{
    /// <summary>
    /// This overload takes a live loader, and its initial schema may be null.
    /// </summary>
    IPipelineTableSchema GetStagingSchema(
        IPipelineTableSchema? streamInitialSchema,
        IFromDataSourceTableLoader loader);

    /// <summary>
    /// This overload takes loader state, and unlike the live-loader overload its initial schema is
    /// not nullable.
    /// </summary>
    IPipelineTableSchema GetStagingSchema(
        IPipelineTableSchema streamInitialSchema,
        IFromDataSourceTableLoaderState loaderState);
}
