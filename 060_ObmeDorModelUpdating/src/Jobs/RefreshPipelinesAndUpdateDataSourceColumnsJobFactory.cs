/*
 * Builds the job that refreshes target pipelines' schemas and, where the configuration asks, adds
 * data source columns and updates keys. CreateJob builds a dependents lookup once, wraps each
 * target pipeline with its dependents, and feeds those wrappers both to a cycle detection job and
 * to a dependency tree whose nodes become one job group per pipeline. The cycle detection job and
 * the parallel refresh job are returned together inside a cycle-checking wrapper. Each group gets
 * fresh job instances, while the injected factories, updaters and constraint generator are shared
 * by all groups.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.ModelUpdating.Jobs
{
    public class RefreshPipelinesAndUpdateDataSourceColumnsJobFactory : IRefreshPipelinesAndUpdateDataSourceColumnsJobFactory
    {
        /// <summary>
        /// Read only for its ModelProcessOptions, which go to the parallel job's materialize-result
        /// constraint.
        /// </summary>
        private readonly IReadOnlyModel _model;
        private readonly IDataSupplierColumnsAdder _dataSupplierColumnsAdder;
        private readonly IPipelineDependentsLookupProvider _pipelineDependentsLookupProvider;
        private readonly IPipelineWithDependentsFactory _pipelineWithDependentsFactory;
        private readonly IValidatingRefreshPipelineInputSchemaJobFactory _refreshPipelineInputSchemaJobFactory;
        private readonly IRefreshStepSchemasJobFactory _refreshStepSchemasJobFactory;
        private readonly IDataSupplierKeyColumnsUpdater _dataSupplierKeyColumnsUpdater;
        private readonly IDataSourceConstraintGenerator _dataSourceConstraintGenerator;
        /// <summary>
        /// Passed through unchanged to the parallel refresh job.
        /// </summary>
        private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;

        public RefreshPipelinesAndUpdateDataSourceColumnsJobFactory(
            IReadOnlyModel model,
            IDataSupplierColumnsAdder dataSupplierColumnsAdder,
            IPipelineDependentsLookupProvider pipelineDependentsLookupProvider,
            IPipelineWithDependentsFactory pipelineWithDependentsFactory,
            IValidatingRefreshPipelineInputSchemaJobFactory refreshPipelineInputSchemaJobFactory,
            IRefreshStepSchemasJobFactory refreshStepSchemasJobFactory,
            IDataSupplierKeyColumnsUpdater dataSupplierKeyColumnsUpdater,
            IDataSourceConstraintGenerator dataSourceConstraintGenerator,
            DegreeOfParallelismSetting degreeOfParallelismSetting)
        {
            _model = model;
            _dataSupplierColumnsAdder = dataSupplierColumnsAdder;
            _pipelineDependentsLookupProvider = pipelineDependentsLookupProvider;
            _pipelineWithDependentsFactory = pipelineWithDependentsFactory;
            _refreshPipelineInputSchemaJobFactory = refreshPipelineInputSchemaJobFactory;
            _refreshStepSchemasJobFactory = refreshStepSchemasJobFactory;
            _dataSupplierKeyColumnsUpdater = dataSupplierKeyColumnsUpdater;
            _dataSourceConstraintGenerator = dataSourceConstraintGenerator;
            _degreeOfParallelismSetting = degreeOfParallelismSetting;
        }

        public DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob CreateJob(IRefreshAndUpdateDataSourceColumnsConfiguration configuration)
        {
            // Built once per call and shared by every target pipeline's wrapper.
            IPipelineDependentsLookup dependentPipelinesLookup = _pipelineDependentsLookupProvider.BuildPipelineDependentsLookup();
            // ToList materializes the wrappers so the cycle detection job and the dependency tree
            // receive the same instances.
            IReadOnlyList<PipelineWithDependents> pipelinesWithDependents = configuration.TargetPipelines
                .Select(p => _pipelineWithDependentsFactory.CreateForPipeline(p, dependentPipelinesLookup))
                .ToList();

            // The detector is given the same wrapper list that the tree is built from below.
            var dependencyCycleDetectionJob = new DependencyCycleDetectionJob<PipelineWithDependents>(
                new DependencyCycleDetector(),
                pipelinesWithDependents);

            // Groups are created in the order of the tree's nodes, each node mapped back to its
            // pipeline and then to a group.
            IReadOnlyList<RefreshPipelineAndUpdateDataSourceColumnJobGroup> jobGroups = new DependencyTree<PipelineWithDependents>(pipelinesWithDependents)
                .Nodes.Select(p => p.Pipeline).Select(p => CreateUpdatePipelineDataSourceColumnJobGroup(p, configuration)).ToList();

            // The refresh job receives the model's process options plus the shared constraint
            // generator and parallelism setting.
            return new DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob(
                dependencyCycleDetectionJob,
                new RefreshPipelinesAndUpdateDataSourceColumnsJob(jobGroups, _model.ModelProcessOptions, _dataSourceConstraintGenerator, _degreeOfParallelismSetting));
        }

        private RefreshPipelineAndUpdateDataSourceColumnJobGroup CreateUpdatePipelineDataSourceColumnJobGroup(IPipeline pipeline, IRefreshAndUpdateDataSourceColumnsConfiguration configuration)
        {
            // The configuration decides per pipeline; a pipeline it rejects gets only the two
            // schema refresh jobs.
            if (!configuration.ShouldUpdateDataSourceColumns(pipeline))
            {
                return CreateRefreshJobGroup(pipeline);
            }

            return CreateRefreshAndUpdateJobGroup(pipeline);
        }

        /// <summary>
        /// Full group: the add-column and key-update jobs each work on the same pipeline through
        /// their injected helper, alongside the two schema refresh jobs.
        /// </summary>
        private RefreshPipelineAndUpdateDataSourceColumnJobGroup CreateRefreshAndUpdateJobGroup(IPipeline pipeline)
        {
            var addDataSourceColumnJob = new AddPipelineDataSourceColumnJob(pipeline, _dataSupplierColumnsAdder);
            return new RefreshPipelineAndUpdateDataSourceColumnJobGroup(
                CreateRefreshInputSchemaJob(pipeline),
                addDataSourceColumnJob,
                CreateRefreshStepSchemaJob(pipeline),
                CreateUpdatePipelineDataSourceKeysJob(pipeline));
        }

        /// <summary>
        /// Only the two schema jobs are passed, so the parallel job yields no add-column or keys
        /// definition for this group.
        /// </summary>
        private RefreshPipelineAndUpdateDataSourceColumnJobGroup CreateRefreshJobGroup(IPipeline pipeline)
        {
            return new RefreshPipelineAndUpdateDataSourceColumnJobGroup(
                CreateRefreshInputSchemaJob(pipeline),
                CreateRefreshStepSchemaJob(pipeline));
        }

        /// <summary>
        /// Always uses the merge-schema variant of the validating input-schema refresh.
        /// </summary>
        private IValidatingRefreshPipelineInputSchemaJob CreateRefreshInputSchemaJob(IPipeline pipeline)
        {
            return _refreshPipelineInputSchemaJobFactory.CreateForMergeSchema(pipeline);
        }

        private RefreshStepSchemasJob CreateRefreshStepSchemaJob(IPipeline pipeline)
        {
            return _refreshStepSchemasJobFactory.CreateRefreshStepSchemasJob(pipeline);
        }

        /// <summary>
        /// A new job per pipeline, all sharing the one injected key columns updater.
        /// </summary>
        private UpdatePipelineDataSourceKeysJob CreateUpdatePipelineDataSourceKeysJob(IPipeline pipeline)
        {
            return new UpdatePipelineDataSourceKeysJob(pipeline, _dataSupplierKeyColumnsUpdater);
        }
    }
}
