/*
 * Exposes the schemas a source-table materialization works with: the source table schema, the
 * pipeline-level source and staging schemas, the staging key column ids, and schema generation
 * from a list of source columns.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface ISourceTableMaterializationSchemas
    {
        ISourceSchema SourceTableSchema { get; }

        IPipelineTableSchema SourceSchema { get; }

        IPipelineTableSchema StagingSchema { get; }

        IReadOnlyList<ColumnId> StagingKeys { get; }
        IPipelineTableSchema StreamGenerateSchema(IReadOnlyList<SourceSchemaColumn> sourceColumns);
    }
}
