/*
 * Composite keys transform. It builds its query either from a source table or incrementally from a
 * select source, and derives its output schema; every method needs the pipeline and the input
 * schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public interface ICompositeKeysTransform
    {
        IQuerySql GenerateQuery(IPipeline pipeline, IPipelineTableSchema inputSchema, ITableId sourceTable);

        IPipelineTableSchema GetSchema(IPipeline pipeline, IPipelineTableSchema inputSchema);

        IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery, IPipeline pipeline, IPipelineTableSchema inputSchema);
    }
}
