/*
 * Expands preview job groups and data-script jobs into the parallel job definitions a scheduler
 * runs. A whole-pipeline group yields three definitions: loader, steps and finalize. The steps
 * definition is given the loader job, and the finalize definition depends on the steps job. A
 * finalize-only group yields just its finalize definition. One definition per data-script job
 * follows all pipeline definitions. Loader, steps and script definitions also receive the full
 * list of finalize jobs and the shared materialization constraints, and loaders get data-source
 * constraints computed once for all pipelines.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal class PreviewPipelinesJobDefinitionFactory : IPreviewPipelinesJobDefinitionFactory
    {
        private IJobConstraint _materializeAllSourcesConstraint;
        private IJobConstraint _materializeAllResultsConstraint;
        private IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;
        private IDataSourceConstraintGenerator _dataSourceConstraintGenerator;

        public PreviewPipelinesJobDefinitionFactory(IJobConstraint materializeAllSourcesConstraint,
            IJobConstraint materializeAllResultsConstraint,
            IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory,
            IDataSourceConstraintGenerator dataSourceConstraintGenerator)
        {
            _materializeAllSourcesConstraint = materializeAllSourcesConstraint;
            _materializeAllResultsConstraint = materializeAllResultsConstraint;
            _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
            _dataSourceConstraintGenerator = dataSourceConstraintGenerator;
        }

        /// <summary>
        /// An iterator, so nothing is built until enumeration, and each enumeration builds fresh
        /// definition objects. For example, two whole-pipeline groups, one finalize-only group and
        /// two script jobs give 3 + 3 + 1 + 2 = 9 definitions. Pipeline groups come first in list
        /// order and script jobs come last.
        /// </summary>
        public IEnumerable<IParallelJobDefinition> CreateJobDefinitions(
            IReadOnlyList<IPreviewPipelineJobGroup> previewPipelineJobGroups,
            IReadOnlyList<IProcessScriptJob<IDataScript>> processScriptJobs, JobErrorBehavior parallelErrorBehavior)
        {
            // Computed once for every group's pipeline and indexed by pipeline, then looked up per
            // whole-pipeline group.
            var dataSourceConstraints =
                _dataSourceConstraintGenerator.GetConstraints(previewPipelineJobGroups.Select(g => g.Pipeline));

            // Materialized with ToList so every definition shares one list holding one finalize
            // job per group, instead of re-running the Select.
            var allFinalizerJobs = previewPipelineJobGroups.Select(g => g.FinalizePreviewJob).ToList();

            foreach (var jobGroup in previewPipelineJobGroups)
            {
                var parallelJobDefinitions = jobGroup.Match(
                    p => WholePipelineJobDefinition(p, processScriptJobs, parallelErrorBehavior,
                        dataSourceConstraints, allFinalizerJobs),
                    p => FinalizeOnlyJobDefinition(p, parallelErrorBehavior));

                foreach (var parallelJobDefinition in parallelJobDefinitions) yield return parallelJobDefinition;
            }

            foreach (var scriptJob in processScriptJobs)
                yield return new ParallelDataScriptJobDefinition(scriptJob, processScriptJobs, allFinalizerJobs,
                    _materializeAllResultsConstraint, _warehouseOperationWithDependenciesFactory);
        }

        private IEnumerable<ParallelFinalizePreviewJobDefinition> FinalizeOnlyJobDefinition(
            FinalizeOnlyPreviewPipelineJobGroup jobGroup, JobErrorBehavior parallelErrorBehavior)
        {
            // A finalize-only group has no steps job, so the definition gets None and therefore no
            // dependencies.
            yield return new ParallelFinalizePreviewJobDefinition(jobGroup.FinalizePreviewJob, Maybe.None<IPreviewStepsJob>(),
                _materializeAllResultsConstraint, parallelErrorBehavior);
        }

        private IEnumerable<IParallelJobDefinition> WholePipelineJobDefinition(
            WholePipelinePreviewPipelineJobGroup previewPipelineJobGroup,
            IReadOnlyList<IProcessScriptJob<IDataScript>> processScriptJobs, JobErrorBehavior parallelErrorBehavior,
            ILookup<IPipeline, DataSourceJobConstraint> dataSourceConstraints,
            IReadOnlyList<IFinalizePreviewJob> allFinalizerJobs)
        {
            // ILookup's indexer returns an empty sequence for a pipeline with no data-source
            // constraints, so that loader receives an empty list.
            var dataSourceJobConstraints = dataSourceConstraints[previewPipelineJobGroup.Pipeline];
            // The loader definition uses the materialize-all-sources constraint, while the steps
            // and finalize definitions use the materialize-all-results constraint.
            yield return new ParallelPreviewLoaderJobDefinition(
                previewPipelineJobGroup.PreviewLoaderJob,
                allFinalizerJobs, processScriptJobs, dataSourceJobConstraints.ToList(), _materializeAllSourcesConstraint,
                _warehouseOperationWithDependenciesFactory, parallelErrorBehavior);
            yield return new ParallelPreviewPipelineStepsJobDefinition(previewPipelineJobGroup.PreviewStepsJob,
                previewPipelineJobGroup.PreviewLoaderJob, allFinalizerJobs, _materializeAllResultsConstraint,
                parallelErrorBehavior);
            // Wrapping the steps job in a Maybe makes it the finalize job's single dependency.
            yield return new ParallelFinalizePreviewJobDefinition(previewPipelineJobGroup.FinalizePreviewJob,
                MaybeEx.Maybe<IPreviewStepsJob>(previewPipelineJobGroup.PreviewStepsJob), _materializeAllResultsConstraint, parallelErrorBehavior);
        }
    }
}
