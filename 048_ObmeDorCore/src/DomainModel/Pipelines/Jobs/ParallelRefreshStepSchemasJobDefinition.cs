/*
 * Describes how one pipeline's step schema refresh job is scheduled in a parallel run. It must
 * wait for the loader schema refresh job of the same pipeline, when one exists. It must also wait
 * for the step schema refresh jobs of every pipeline that any of its steps depends on. Only the
 * materialize result constraint applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class ParallelRefreshStepSchemasJobDefinition(RefreshStepSchemasJob refreshStepSchemasJob,
    IReadOnlyList<RefreshStepSchemasJob> refreshStepSchemasJobs, IReadOnlyList<IPipelineJob> refreshPipelineLoaderSchemaJobs,
    ParallelMaterializeResultJobConstraint materializeResultConstraint)
    : IParallelJobDefinition
{
    public IJob Job => refreshStepSchemasJob;

    public IEnumerable<IJob> Dependencies
    {
        get
        {
            // Lazy defers collecting the step dependencies until the first Contains call, so the
            // set is never built when there are no step jobs to test.
            var stepDependencies = new Lazy<HashSet<IPipeline>>(() => refreshStepSchemasJob.Pipeline.Steps.SelectMany(s => s.Dependencies).ToHashSet());
            
            // Loader jobs are matched on their pipeline being equal to this job's pipeline.
            return refreshPipelineLoaderSchemaJobs.Where(j => refreshStepSchemasJob.Pipeline.Equals(j.Pipeline))
                .Concat<IJob>(refreshStepSchemasJobs.Where(j => stepDependencies.Value.Contains(j.Pipeline)));
        }
    }

    public IEnumerable<IJobConstraint> Constraints => new[] { materializeResultConstraint };

    public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
}
