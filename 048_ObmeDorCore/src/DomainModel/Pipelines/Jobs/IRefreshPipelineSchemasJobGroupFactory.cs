/*
 * Creates a schema refresh job group for one pipeline, either for merging the schema or for
 * refreshing the input schema.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IRefreshPipelineSchemasJobGroupFactory
    {
        RefreshPipelineSchemasJobGroup CreateForMergeSchema(
            IPipeline pipeline);

        RefreshPipelineSchemasJobGroup CreateForRefreshInputSchema(
            IPipeline pipeline);
    }
}
