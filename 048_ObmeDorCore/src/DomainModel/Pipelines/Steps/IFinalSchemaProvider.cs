/*
 * Produces a pipeline's final warehouse schema either from the pipeline alone or from a given
 * table schema, and can also list just its columns.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IFinalSchemaProvider
    {
        WarehouseTableSchema GetFinalSchema(IPipeline pipeline, ModelProcessOptions modelProcessOptions);
        WarehouseTableSchema GetFinalSchema(IPipeline pipeline, IPipelineTableSchema pipelineSchema, ModelProcessOptions modelProcessOptions);
        /// <summary>
        /// The column list needs only the pipeline and schema, with no ModelProcessOptions.
        /// </summary>
        IReadOnlyList<WarehouseTableColumn> GetFinalSchemaColumns(IPipeline pipeline, IPipelineTableSchema pipelineSchema);
    }
}
