/*
 * Runs schema refreshes for many pipelines as one parallel aggregate job. It takes each pipeline's
 * job group and emits a parallel job definition for each job in it. Step schema definitions are
 * emitted first, then loader definitions for the groups that have an input schema job. All
 * definitions share one materialize-result constraint built from the model process options. Loader
 * definitions also get the data source constraints looked up for their pipeline. Errors in
 * children do not stop the run, and ModifiedPipelines afterwards reports the pipelines whose
 * groups succeeded.
 */
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelinesSchemasJob : ParallelAggregateJob, IRefreshPipelinesSchemasJob
{
    private readonly ModelProcessOptions _modelProcessOptions;
    private readonly IDataSourceConstraintGenerator _dataSourceConstraintGenerator;

    public RefreshPipelinesSchemasJob(
        IReadOnlyList<RefreshPipelineSchemasJobGroup> refreshPipelineSchemasJobGroups,
        ModelProcessOptions modelProcessOptions,
        IDataSourceConstraintGenerator dataSourceConstraintGenerator,
        DegreeOfParallelismSetting degreeOfParallelismSetting)
        : base(degreeOfParallelismSetting)
    {
        _modelProcessOptions = modelProcessOptions;
        _dataSourceConstraintGenerator = dataSourceConstraintGenerator;
        RefreshPipelineSchemasJobGroups = refreshPipelineSchemasJobGroups;
    }

    public IReadOnlyList<RefreshPipelineSchemasJobGroup> RefreshPipelineSchemasJobGroups { get; }

    /// <summary>
    /// Continue keeps the other pipelines' jobs going when one fails; the factory's fail-on-error
    /// proxy overrides this.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

    protected override IEnumerable<IParallelJobDefinition> Children
    {
        get
        {
            // One instance is shared by every definition yielded below, not created per pipeline.
            var materializeResultConstraint = new ParallelMaterializeResultJobConstraint(_modelProcessOptions);
            var dataSourceConstraints = CreateDataSourceConstraintsLookup();
            // Values() drops the groups whose input schema job is None. This list can therefore be
            // shorter than the step job list.
            var refreshInputSchemaJobs =
                RefreshPipelineSchemasJobGroups
                    .Select(g => g.RefreshPipelineInputSchemaJob)
                    .Values()
                    .ToList();
            var refreshStepSchemaJobs =
                RefreshPipelineSchemasJobGroups
                    .Select(g => g.RefreshStepSchemasJob)
                    .ToList();

            foreach (var jobGroup in refreshStepSchemaJobs)
            {
                // Each step definition receives the full lists of step jobs and input jobs, not
                // just those of its own group.
                yield return new ParallelRefreshStepSchemasJobDefinition(jobGroup, 
                    refreshStepSchemaJobs, 
                    refreshInputSchemaJobs, 
                    materializeResultConstraint);
            }
            
            foreach (var jobGroup in refreshInputSchemaJobs)
            {
                // Indexing an ILookup with a pipeline that has no constraints gives an empty
                // sequence, not an exception.
                var dataSourcesParallelJobConstraints = dataSourceConstraints[jobGroup.Pipeline];
                
                yield return new ParallelRefreshLoaderSchemasJobDefinition(jobGroup,
                    refreshStepSchemaJobs,
                    materializeResultConstraint,
                    dataSourcesParallelJobConstraints);
            }
        }
    }

    private ILookup<IPipeline, DataSourceJobConstraint> CreateDataSourceConstraintsLookup()
    {
        var pipelines = RefreshPipelineSchemasJobGroups.Select(p => p.Pipeline);
        return _dataSourceConstraintGenerator.GetConstraints(pipelines);
    }

    /// <summary>
    /// Evaluated on each enumeration from the groups' current results. Before the jobs run, or for
    /// failed groups, pipelines are not included.
    /// </summary>
    public IEnumerable<IPipeline> ModifiedPipelines =>
        RefreshPipelineSchemasJobGroups
            .Where(g => g.Result == JobResult.Success)
            .Select(g => g.Pipeline);
}
