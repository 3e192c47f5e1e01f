/*
 * Groups a dependency cycle detection job with the pipeline update jobs under one aggregate job.
 * Its children are the cycle detection job first, then each update job in the list's order, and
 * the aggregate uses the Fail error behavior.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.ModelUpdating;

public class UpdatePipelinesJob : AggregateJob
{
    public UpdatePipelinesJob(DependencyCycleDetectionJob<IPipeline> dependencyCycleDetectionJob, IReadOnlyList<UpdatePipelineJob> updatePipelineJobs)
    {
        DependencyCycleDetectionJob = dependencyCycleDetectionJob;
        UpdatePipelineJobs = updatePipelineJobs;
    }

    public DependencyCycleDetectionJob<ObmeDor.Core.DomainModel.Pipelines.IPipeline> DependencyCycleDetectionJob { get; }
    
    public IReadOnlyList<UpdatePipelineJob> UpdatePipelineJobs { get; }

    protected override IEnumerable<IJob> Children
    {
        get
        {
            // The cycle detection job is always the first child, ahead of every update job.
            yield return DependencyCycleDetectionJob;
            foreach (var updatePipelineJob in UpdatePipelineJobs)
            {
                yield return updatePipelineJob;
            }
        }
    }
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
}
