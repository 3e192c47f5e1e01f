/*
 * Derives the staging table schema for a query-based source loader from an initial stream schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceQueryStagingSchemaTransformer
{
    /// <summary>
    /// The initial schema may be null.
    /// </summary>
    IPipelineTableSchema GetStagingSchema(
        IPipelineTableSchema? streamInitialSchema,
        IFromDataSourceQueryLoader loader);

    /// <summary>
    /// Derives the same schema from saved loader state instead of a live loader. The initial schema
    /// is nullable here too.
    /// </summary>
    IPipelineTableSchema GetStagingSchema(
        IPipelineTableSchema? streamInitialSchema,
        IFromDataSourceQueryLoaderState loaderState);
}
