/*
 * Schedules a loader publish job in parallel with no dependencies and a single publish constraint.
 * A failure in one publish never stops the other parallel jobs.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

internal class ParallelPublishLoaderJobDefinition : IParallelJobDefinition
{
    private readonly IPublishLoaderJob publishLoaderJob;
    private readonly IJobConstraint publishConstraint;

    public ParallelPublishLoaderJobDefinition(IPublishLoaderJob publishLoaderJob, IJobConstraint publishConstraint)
    {
        this.publishLoaderJob = publishLoaderJob;
        this.publishConstraint = publishConstraint;
    }

    public IJob Job => publishLoaderJob;

    /// <summary>
    /// No ordering is imposed; the shared constraint is the only limit on how publishes run
    /// together.
    /// </summary>
    public IEnumerable<IJob> Dependencies => [];

    public IEnumerable<IJobConstraint> Constraints => [publishConstraint];

    public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
}
