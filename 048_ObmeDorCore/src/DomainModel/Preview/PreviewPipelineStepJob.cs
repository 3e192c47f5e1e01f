/*
 * Composite job that previews one pipeline up to a chosen step and declares JobErrorBehavior.Fail.
 * Its children are yielded in a fixed order: warehouse timestamp initialization, dependency
 * bootstrapping, the loader, then the until-step job. The preview result and its table id come
 * from the until-step job. The job groups list the dependency groups first and this pipeline's own
 * group last.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal class PreviewPipelineStepJob : PreviewJob, IPreviewPipelineStepJob
    {
        private readonly IInitializeWarehouseTimestampJob _initializeWarehouseTimestampJob;

        public PreviewPipelineStepJob(IBootstrappingPreviewPipelinesJob previewDependenciesJob,
            IPreviewLoaderJob previewPreviewLoaderJob, IPreviewUntilStepJob previewStepsJob,
            IInitializeWarehouseTimestampJob initializeWarehouseTimestampJob)
            : base(previewDependenciesJob)
        {
            _initializeWarehouseTimestampJob = initializeWarehouseTimestampJob;
            LoaderJob = previewPreviewLoaderJob;
            PreviewUntilStepJob = previewStepsJob;
        }

        public IPreviewLoaderJob LoaderJob { get; }

        public IPreviewUntilStepJob PreviewUntilStepJob { get; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        /// <summary>
        /// The timestamp job is yielded first, although the constructor receives it last. The steps
        /// come after the loader.
        /// </summary>
        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return _initializeWarehouseTimestampJob;
                yield return PreviewDependenciesJob;
                yield return LoaderJob;
                yield return PreviewUntilStepJob;
            }
        }

        public DomainModel.Processing.PreviewResult PreviewResult => PreviewUntilStepJob.PreviewResult;

        /// <summary>
        /// Null while there is no preview result, because ?. short-circuits.
        /// </summary>
        public ITableId TableId => PreviewResult?.TableId;

        public override IEnumerable<PreviewJobGroup> PreviewJobGroups
        {
            get
            {
                foreach (var dependencyJobGroup in GetPreviewDependencyJobGroups())
                {
                    yield return dependencyJobGroup;
                }

                // This pipeline's own loader and steps form the final group, after every
                // dependency group.
                yield return new PreviewJobGroup(LoaderJob, PreviewUntilStepJob);
            }
        }
    }
}
