/*
 * Creates jobs that refresh the schemas of selected pipelines, behind a dependency cycle check.
 * Both public methods pick the model's pipelines whose ids are requested. They build a
 * cycle-detection job over those pipelines and a RefreshPipelinesSchemasJob with one job group per
 * pipeline. fullRefresh chooses refresh-input-schema groups over merge-schema groups. The two
 * methods differ only in error handling. CreateJob keeps the refresh job's Continue behavior.
 * CreateJobToFailOnRefreshError wraps the refresh job in a proxy that reports Fail while
 * forwarding its pipeline data. Each call builds new jobs and a new cycle detector.
 */
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelinesSchemasJobFactory : IRefreshPipelinesJobFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob>, IRefreshPipelinesSchemasJobFactory
{
    private readonly IRefreshPipelineSchemasJobGroupFactory _refreshPipelineSchemasJobGroupFactory;
    private readonly IReadOnlyModel _model;
    private readonly IDataSourceConstraintGenerator _dataSourceConstraintGenerator;
    private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;

    public RefreshPipelinesSchemasJobFactory(
        IRefreshPipelineSchemasJobGroupFactory refreshPipelineSchemasJobGroupFactory,
        IReadOnlyModel model,
        IDataSourceConstraintGenerator dataSourceConstraintGenerator,
        DegreeOfParallelismSetting degreeOfParallelismSetting)
    {
        _refreshPipelineSchemasJobGroupFactory = refreshPipelineSchemasJobGroupFactory;
        _model = model;
        _dataSourceConstraintGenerator = dataSourceConstraintGenerator;
        _degreeOfParallelismSetting = degreeOfParallelismSetting;
    }

    public DependencyCycleCheckingRefreshPipelinesSchemasJob CreateJob(
        IReadOnlyList<DomainObjectId> pipelineIds,
        bool fullRefresh)
    {
        // Ids with no pipeline in the model are skipped silently, and duplicate ids add no
        // duplicate pipelines. The order follows the model's AllPipelines, not pipelineIds.
        var allPipelines = _model.AllPipelines
            .Where(p => pipelineIds.Contains(p.Id))
            .ToList();
        // The cycle check covers exactly the pipelines that will be refreshed.
        var dependencyCycleCheckJob = CreateDependencyCycleCheckingJob(allPipelines);
        var refreshSchemaJob = CreateRefreshSchemaJob(allPipelines, fullRefresh);
        return new DependencyCycleCheckingRefreshPipelinesSchemasJob(dependencyCycleCheckJob, refreshSchemaJob);
    }

    public DependencyCycleCheckingRefreshPipelinesSchemasJob CreateJobToFailOnRefreshError(
        IReadOnlyList<DomainObjectId> pipelineIds,
        bool fullRefresh)
    {
        var allPipelines = _model.AllPipelines
            .Where(p => pipelineIds.Contains(p.Id))
            .ToList();
        var dependencyCycleCheckJob = CreateDependencyCycleCheckingJob(allPipelines);
        // Only the refresh job is wrapped; the cycle check job is passed in unchanged.
        var refreshSchemaJob = new FailOnErrorJobProxy(CreateRefreshSchemaJob(allPipelines, fullRefresh));
        return new DependencyCycleCheckingRefreshPipelinesSchemasJob(dependencyCycleCheckJob, refreshSchemaJob);
    }

    private static DependencyCycleDetectionJob<IPipeline> CreateDependencyCycleCheckingJob(IReadOnlyList<IPipeline> pipelines) =>
        new(new DependencyCycleDetector(), pipelines);

    /// <summary>
    /// fullRefresh true uses refresh-input-schema groups and false uses merge-schema groups. All
    /// pipelines in one call use the same mode.
    /// </summary>
    private RefreshPipelinesSchemasJob CreateRefreshSchemaJob(
        IReadOnlyList<IPipeline> pipelines,
        bool fullRefresh)
    {
        var jobGroups =
            pipelines.Select(pipeline =>
                    fullRefresh
                        ? _refreshPipelineSchemasJobGroupFactory.CreateForRefreshInputSchema(pipeline)
                        : _refreshPipelineSchemasJobGroupFactory.CreateForMergeSchema(pipeline))
                .ToList();

        return new RefreshPipelinesSchemasJob(jobGroups, _model.ModelProcessOptions, _dataSourceConstraintGenerator, _degreeOfParallelismSetting);
    }
    
    /// <summary>
    /// Forwards the job and its pipeline data to the wrapped job, changing only the reported error
    /// behavior.
    /// </summary>
    private class FailOnErrorJobProxy : JobProxy, IRefreshPipelinesSchemasJob
    {
        private readonly IRefreshPipelinesSchemasJob _job;

        public FailOnErrorJobProxy(IRefreshPipelinesSchemasJob job) : base(job)
        {
            _job = job;
        }

        /// <summary>
        /// This replaces the wrapped job's Continue, so callers see Fail for the refresh as a
        /// whole.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        /// <summary>
        /// Forwarded, so the proxy reports the same successful pipelines as the wrapped job.
        /// </summary>
        public IEnumerable<IPipeline> ModifiedPipelines => _job.ModifiedPipelines;
        public IReadOnlyList<RefreshPipelineSchemasJobGroup> RefreshPipelineSchemasJobGroups => _job.RefreshPipelineSchemasJobGroups;
    }
}
