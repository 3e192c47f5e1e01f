/*
 * Creates validating schema jobs for a pipeline, either for input-schema refresh or for schema
 * merge.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public interface IValidatingRefreshPipelineInputSchemaJobFactory
{
    IValidatingRefreshPipelineInputSchemaJob CreateForRefreshInputSchema(IPipeline pipeline);
    IValidatingRefreshPipelineInputSchemaJob CreateForMergeSchema(IPipeline pipeline);
}
