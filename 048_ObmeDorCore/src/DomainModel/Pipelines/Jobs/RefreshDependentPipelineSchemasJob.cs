/*
 * Runs schema refreshes for a group of pipelines as one parallel aggregate job whose errors use
 * Continue. Each read of Children creates one materialize result constraint, shared by every
 * definition it yields. It also looks up the data source constraints for all group pipelines once.
 * It yields one step schema definition per group. It yields one loader schema definition per group
 * that has an input schema job, each with the constraints for its pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using static ObmeDor.Core.Jobs.JobErrorBehavior;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshDependentPipelineSchemasJob(
    IReadOnlyList<RefreshDependentPipelineSchemasJobGroup> jobGroups,
    ModelProcessOptions modelProcessOptions,
    IDataSourceConstraintGenerator dataSourceConstraintGenerator,
    DegreeOfParallelismSetting degreeOfParallelismSetting)
    : ParallelAggregateJob(degreeOfParallelismSetting)
{
    public IReadOnlyList<RefreshDependentPipelineSchemasJobGroup> RefreshDependentPipelineSchemasJobGroups { get; } = jobGroups;

    public override JobErrorBehavior ErrorBehavior => Continue;

    protected override IEnumerable<IParallelJobDefinition> Children
    {
        get
        {
            var materializeResultConstraint = new ParallelMaterializeResultJobConstraint(modelProcessOptions);
            // Constraints are fetched once for all pipelines and indexed by pipeline, so each
            // loader definition below picks its own set without another call.
            ILookup<IPipeline, DataSourceJobConstraint> dataSourceConstraints = dataSourceConstraintGenerator.GetConstraints(RefreshDependentPipelineSchemasJobGroups.Select(g => g.Pipeline));

            // Groups built for modified pipelines carry no input schema job, and NotNull drops
            // those, so only dependent pipelines get loader definitions.
            var refreshPipelineInputSchemaJobs = RefreshDependentPipelineSchemasJobGroups.Select(g => g.RefreshInputSchemaJob).NotNull().ToList();
            var refreshStepSchemasJobs = RefreshDependentPipelineSchemasJobGroups.Select(g => g.RefreshStepSchemasJob).ToList();

            foreach (var job in refreshStepSchemasJobs)
            {
                yield return new ParallelRefreshStepSchemasJobDefinition(job, refreshStepSchemasJobs, refreshPipelineInputSchemaJobs,
                    materializeResultConstraint);
            }

            foreach (var job in refreshPipelineInputSchemaJobs)
            {
                // Loader definitions receive only the data source constraints for their own
                // pipeline, while step definitions take none.
                yield return new ParallelRefreshLoaderSchemasJobDefinition(job, refreshStepSchemasJobs,
                    materializeResultConstraint, dataSourceConstraints[job.Pipeline]);
            }
        }
    }
}
