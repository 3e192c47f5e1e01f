/*
 * Creates a schema refresh job for one pipeline in either merge-schema or refresh-input-schema
 * form. Both methods take the model and the pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IRefreshPipelineInputSchemaJobFactory
    {
        IRefreshPipelineInputSchemaJob CreateForMergeSchema(
            IReadOnlyModel model,
            IPipeline pipeline);

        IRefreshPipelineInputSchemaJob CreateForRefreshInputSchema(
            IReadOnlyModel model,
            IPipeline pipeline);
    }
}
