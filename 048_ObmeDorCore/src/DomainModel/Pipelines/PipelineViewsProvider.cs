/*
 * Lists a pipeline's warehouse view dependencies in build order. The loader's staging table comes
 * first, but only for data-source-table, pipeline and warehouse-query loaders. Then come the views
 * of each step in step order, then the view finalizer's views. Last comes the pipeline's own
 * warehouse table, added only when it materializes as a View or with TrackChanges.
 * PipelineWarehouseViewsBuilder chains each entry onto the one before it, so this order decides
 * which view reads which. It also decides that the final entry is the view that dependents see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PipelineViewsProvider : IPipelineViewsProvider
    {
        private readonly IProcessingContextFactory _processingContextFactory;
        private readonly IStepTransformsPublisher _stepTransformsPublisher;
        private readonly IViewFinalizer _viewFinalizer;

        public PipelineViewsProvider(IProcessingContextFactory processingContextFactory, IStepTransformsPublisher stepTransformsPublisher,
            IViewFinalizer viewFinalizer)
        {
            _processingContextFactory = processingContextFactory;
            _stepTransformsPublisher = stepTransformsPublisher;
            _viewFinalizer = viewFinalizer;
        }

        /// <summary>
        /// The order of the three concatenated groups matters. Reordering them changes which view
        /// node the builder treats as the last one.
        /// </summary>
        public IReadOnlyList<PipelineWarehouseViewDependency> GetPipelineViewDependencies(IPipeline pipeline) =>
            LoaderViews(pipeline).Concat(StepViews(pipeline)).Concat(FinalViews(pipeline)).ToList();

        private IEnumerable<PipelineWarehouseViewDependency> LoaderViews(IPipeline pipeline)
        {
            // The staging table view carries the loader's pipeline references, so views built on
            // it depend on those pipelines.
            if (HasLoaderViewJudge(pipeline.Loader))
            {
                yield return new PipelineWarehouseViewDependency(
                    _processingContextFactory.CreateContextForPublish(pipeline).StagingTable,
                    pipeline.Loader.PipelineReferences);
            }
        }

        /// <summary>
        /// Each step contributes zero or more dependencies from the publisher, kept in step order.
        /// </summary>
        private IEnumerable<PipelineWarehouseViewDependency> StepViews(IPipeline pipeline) => pipeline.Steps.SelectMany(s => _stepTransformsPublisher.BuildViewDependencies(pipeline, s));

        private IEnumerable<PipelineWarehouseViewDependency> FinalViews(IPipeline pipeline)
        {
            foreach (var viewDependency in _viewFinalizer.GetViewDependencies(pipeline))
            {
                yield return viewDependency;
            }

            // A Table pipeline stops after the finalizer views. The View and TrackChanges modes
            // add one more entry for the warehouse table itself. That entry has no pipeline
            // references, so it depends only on the views before it.
            switch(pipeline.GetDerivedMaterializationMode())
            {
                case WarehouseMaterializationMode.Table:
                    yield break;
                case WarehouseMaterializationMode.View:
                case WarehouseMaterializationMode.TrackChanges:
                    yield return new PipelineWarehouseViewDependency(pipeline.WarehouseTableId, Array.Empty<IPipelineReference>());
                    yield break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(pipeline.GetDerivedMaterializationMode));
            }
        }

        /// <summary>
        /// Selects the loader kinds whose staging table is a view: data-source-table, pipeline and
        /// warehouse-query loaders. The other three kinds return false.
        /// </summary>
        private static bool HasLoaderViewJudge(ILoader loader) =>
            loader.Match(
                dataSourceTableLoader: (_ => true), 
                dataSourceQueryLoader: (_ => false),
                dateSettingsLoader: (_ => false),
                dataEntryLoader: (_ => false),
                pipelineLoader: _ => true,
                warehouseQueryLoader: _ => true
                );

    }
}
