/*
 * Gives two views of the final output: a full warehouse table schema, which also depends on the
 * model process options, and just the list of its columns.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    /// <summary>
    /// Transform used to generate final output schema for pipelines.
    /// </summary>
    public interface IFinalSchemaTransform
    {
        WarehouseTableSchema GetSchema(IPipeline pipeline, IPipelineTableSchema schema, ModelProcessOptions modelProcessOptions);

        IReadOnlyList<WarehouseTableColumn> GetSchemaColumns(IPipeline pipeline, IPipelineTableSchema schema);
    }
}
