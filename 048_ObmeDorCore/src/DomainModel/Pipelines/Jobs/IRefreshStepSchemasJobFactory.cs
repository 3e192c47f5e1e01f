/*
 * Creates a job that refreshes the step schemas of one pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IRefreshStepSchemasJobFactory
    {
        RefreshStepSchemasJob CreateRefreshStepSchemasJob(IPipeline pipeline);
    }
}
