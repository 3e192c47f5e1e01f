/*
 * Computes the staging table schema for a data entry loader, from either the live loader or its
 * state.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataEntryStagingSchemaTransformer
{
    IPipelineTableSchema GetStagingSchema(IFromDataEntryLoader loader);
    IPipelineTableSchema GetStagingSchema(FromDataEntryLoaderState loader);
}
