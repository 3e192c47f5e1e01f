/*
 * Describes how one loader schema refresh job is scheduled in a parallel run. It must wait for the
 * step schema refresh jobs of every pipeline its loader depends on. It runs under the data source
 * constraints plus the shared materialize result constraint. Parallel errors use Continue.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class ParallelRefreshLoaderSchemasJobDefinition(IPipelineJob refreshSchemaJob, IReadOnlyList<RefreshStepSchemasJob> refreshStepSchemasJobs,
    ParallelMaterializeResultJobConstraint materializeResultConstraint, IEnumerable<DataSourceJobConstraint> dataSourceConstraints)
    : IParallelJobDefinition
{
    public IJob Job => refreshSchemaJob;
    public IEnumerable<IJob> Dependencies
    {
        get
        {
            // The hash set is rebuilt on each read of Dependencies so membership tests stay cheap
            // while filtering the step jobs.
            var loaderDependencies = refreshSchemaJob.Pipeline.Loader.Dependencies.ToHashSet();
            return refreshStepSchemasJobs.Where(j => loaderDependencies.Contains(j.Pipeline));
        }
    }
    public IEnumerable<IJobConstraint> Constraints => dataSourceConstraints.Append<IJobConstraint>(materializeResultConstraint);
    public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
}
