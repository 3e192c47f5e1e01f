/*
 * Runs one pipeline's schema refresh as an aggregate job. Its children come from the job group:
 * the optional input schema job first, then the step schemas job.
 */
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelineSchemasJob : AggregateJob
{
    public RefreshPipelineSchemasJob(RefreshPipelineSchemasJobGroup jobGroup)
    {
        JobGroup = jobGroup;
    }
    
    public RefreshPipelineSchemasJobGroup JobGroup { get; }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    /// <summary>
    /// The Maybe is concatenated as a sequence of zero or one job. When the group has no input
    /// schema job, the only child is the step schemas job.
    /// </summary>
    protected override IEnumerable<IJob> Children =>
        Enumerable.Empty<IJob>()
            .Concat(JobGroup.RefreshPipelineInputSchemaJob)
            .Append(JobGroup.RefreshStepSchemasJob);
}
