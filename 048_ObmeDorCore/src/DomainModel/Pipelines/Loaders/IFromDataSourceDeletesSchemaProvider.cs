/*
 * Derives the source schema for deletes from materialization schemas, then builds the matching
 * staging schema from a loader and that deletes schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceDeletesSchemaProvider
{
    ISourceSchema GetDeletesSourceTableSchema(ISourceTableMaterializationSchemas schemas);
    IPipelineTableSchema GetDeletesStagingSchema(ILoader loader, ISourceSchema deleteSchema, ISourceTableMaterializationDefinition schemas);
}
