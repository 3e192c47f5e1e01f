/*
 * Holds one pipeline's schema jobs: an optional input schema job and a required step schemas job.
 * It lists them as a job group and derives the group result from them through JobGroupResult.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelineSchemasJobGroup : IJobGroup
{
    public RefreshPipelineSchemasJobGroup(Maybe<IValidatingRefreshPipelineInputSchemaJob> refreshPipelineInputSchemaJob, 
        RefreshStepSchemasJob refreshStepSchemasJob,
        IPipeline pipeline)
    {
        RefreshPipelineInputSchemaJob = refreshPipelineInputSchemaJob;
        RefreshStepSchemasJob = refreshStepSchemasJob;
        Pipeline = pipeline;
    }
    
    public Maybe<IValidatingRefreshPipelineInputSchemaJob> RefreshPipelineInputSchemaJob { get; }
    public RefreshStepSchemasJob RefreshStepSchemasJob { get; }
    
    public IPipeline Pipeline { get; }

    /// <summary>
    /// A new list is built on each access. It holds the input schema job first, when there is one,
    /// then the step schemas job, so it has one or two entries.
    /// </summary>
    public IReadOnlyList<IJob> Jobs =>
        Enumerable.Empty<IJob>()
            .Concat(RefreshPipelineInputSchemaJob)
        .Append(RefreshStepSchemasJob)
        .ToList();

    public JobResult Result => JobGroupResult.GetResult(this);
}
