/*
 * Derives the output schema of the history relationship step from the pipeline and its input
 * schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public interface IHistoryRelationshipSchemaTransform
    {
        IPipelineTableSchema GetSchema(IPipeline pipeline, IPipelineTableSchema inputSchema);
    }
}
