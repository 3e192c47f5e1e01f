using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Job that refreshes the pipelines configuration and checks for pipeline dependency cycles.
/// </summary>
public class DependencyCycleCheckingRefreshPipelinesConfigurationJob : AggregateJob, IModifiedPipelinesProvider
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DependencyCycleCheckingRefreshPipelinesConfigurationJob"/> class.
    /// </summary>
    /// <param name="dependencyCycleDetectionJob">The <see cref="DependencyCycleDetectionJob{IPipeline}"/> that will detect any dependency cycles.</param>
    /// <param name="refreshPipelinesConfigurationJob">The <see cref="RefreshPipelinesConfigurationJob"/> that will refresh the pipelines configuration.</param>
    public DependencyCycleCheckingRefreshPipelinesConfigurationJob(DependencyCycleDetectionJob<IPipeline> dependencyCycleDetectionJob, RefreshPipelinesConfigurationJob refreshPipelinesConfigurationJob)
    {
        // Both children are captured once here; the Children iterator re-yields these same
        // instances on every enumeration.
        DependencyCycleDetectionJob = dependencyCycleDetectionJob;
        PipelinesConfigurationJob = refreshPipelinesConfigurationJob;
    }

    /// <summary>
    /// Gets the child jobs to run.
    /// </summary>
    protected override IEnumerable<IJob> Children
    {
        get
        {
            // Cycle detection is yielded first so that, under the Fail error behavior, a cyclic
            // pipeline graph stops the run before the configuration refresh acts on it. Swapping
            // the order would refresh the configuration against a graph that has not been checked.
            yield return DependencyCycleDetectionJob;
            yield return PipelinesConfigurationJob;
        }
    }

    /// <summary>
    /// Gets the <see cref="DependencyCycleDetectionJob{IPipeline}"/>.
    /// </summary>
    public DependencyCycleDetectionJob<IPipeline> DependencyCycleDetectionJob { get; private set; }

    /// <summary>
    /// Gets the <see cref="RefreshPipelinesConfigurationJob"/>.
    /// </summary>
    public RefreshPipelinesConfigurationJob PipelinesConfigurationJob { get; private set; }

    /// <summary>
    /// Gets the error behavior for the job.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    /// <summary>
    /// Gets all pipelines that have been modified. A job may not execute on all modified
    /// pipelines.
    /// </summary>
    public IEnumerable<IPipeline> ModifiedPipelines => PipelinesConfigurationJob.ModifiedPipelines;
}
