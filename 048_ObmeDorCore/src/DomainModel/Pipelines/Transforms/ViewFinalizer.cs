/*
 * Builds the views published on top of a pipeline's final table: an optional history relationship
 * view, then an optional composite keys view generated against whichever table or view came before
 * it. PublishViews records and creates those views, and GetViewDependencies reports their ids and
 * references. GenerateIncrementalQuery chains the same two steps as nested queries over a given
 * source instead of as stored views. A step is skipped when its transform returns no query, so a
 * pipeline gets zero, one or two views.
 */
using Pelvazo.Collections;
using System.Collections.Generic;
using Serilog;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

using ObmeDor.Core.DomainModel.Pipelines.Steps;
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    [Autofac.AttributeExtensions.InstancePerDependency(As = [typeof(IViewFinalizer)])] // its interface sits in another namespace, so no naming convention finds it
    public class ViewFinalizer : IViewFinalizer
    {
        private readonly ICompositeKeysTransform _compositeKeysTransform;
        private readonly IHistoryRelationshipTransform _historyRelationshipTransform;
        private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;
        private readonly IPipelineParametersProvider _pipelineParametersProvider;

        public ViewFinalizer(ICompositeKeysTransform compositeKeysTransform, IHistoryRelationshipTransform historyRelationshipTransform,
            ITableIdGeneratorFactory tableIdGeneratorFactory, IPipelineParametersProvider pipelineParametersProvider)
        {
            _compositeKeysTransform = compositeKeysTransform;
            _historyRelationshipTransform = historyRelationshipTransform;
            _tableIdGeneratorFactory = tableIdGeneratorFactory;
            _pipelineParametersProvider = pipelineParametersProvider;
        }

        public IEnumerable<PipelineWarehouseViewDependency> GetViewDependencies(IPipeline pipeline)
        {
            // The fixed table id only feeds query generation, and each dependency keeps just the
            // view's id and its empty reference list.
            return BuildViews(new NamedTableId("dummy", "table"), pipeline)
                .Select(v => new PipelineWarehouseViewDependency(v.ViewId, v.PipelineReferences));
        }

        public void PublishViews(IProcessingContext context, IPipeline pipeline, IWarehouseOperationContext warehouseContext, ILogger logger, CancellationToken cancellationToken)
        {
            // BuildViews is lazy, so each view is built and then published before the next one is
            // built, in chain order.
            BuildViews(context.LastCreatedTableId, pipeline).ForEach(v => PublishView(context, pipeline, warehouseContext, v, logger, cancellationToken));
        }

        public IQuerySql? GenerateIncrementalQuery(ISelectSource sourceQuery, IPipeline pipeline)
        {
            return BuildIncrementalQuery(sourceQuery, pipeline);
        }

        private static void PublishView(IProcessingContext context, IPipeline pipeline, IWarehouseOperationContext warehouseContext, PipelineWarehouseView view,
            ILogger logger, CancellationToken cancellationToken)
        {
            context.AddView(view.ViewId);
            warehouseContext.CreateAndStorePublishedView(view.ViewId, view.Query, pipeline, logger, cancellationToken);
        }


        private IEnumerable<PipelineWarehouseView> BuildViews(ITableId lastTable, IPipeline pipeline)
        {
            // view tracks the id the next query reads from, and lastSchema tracks that source's
            // schema; both advance only when a step produces a view.
            var view = lastTable;
            var lastSchema = pipeline.Schema;

            // The factory creates a new table id generator on each call.
            var historyQuery = _historyRelationshipTransform.GenerateQuery(pipeline, lastSchema, view, _tableIdGeneratorFactory.CreateForProcess(), _pipelineParametersProvider);
            if (historyQuery != null)
            {
                view = new HistoryRelationshipTransformViewId(pipeline.DerivedPipelineName.Database);
                // The schema is advanced so the composite keys query sees the history view's
                // columns rather than the pipeline's own schema.
                lastSchema = _historyRelationshipTransform.GetSchema(pipeline, lastSchema);
                yield return new PipelineWarehouseView(historyQuery, Array.Empty<IPipelineReference>(), view);
            }

            var compositeKeysQuery = _compositeKeysTransform.GenerateQuery(pipeline, lastSchema, view);
            if (compositeKeysQuery != null)
            {
                // No step follows the composite keys view, so its schema is not tracked here.
                view = new CompositeKeyTransformViewId(pipeline.DerivedPipelineName.Database);
                yield return new PipelineWarehouseView(compositeKeysQuery, Array.Empty<IPipelineReference>(), view);
            }
        }

        private IQuerySql? BuildIncrementalQuery(ISelectSource sourceQuery, IPipeline pipeline)
        {
            var lastSchema = pipeline.Schema;
            // finalSql stays null unless at least one transform applies, and otherwise holds the
            // outermost query produced.
            IQuerySql? finalSql = null;

            var historyQuery = _historyRelationshipTransform.GenerateIncrementalQuery(sourceQuery, pipeline, lastSchema, _tableIdGeneratorFactory.CreateForProcess(), _pipelineParametersProvider);
            if (historyQuery != null)
            {
                historyQuery.ExplicitAlias = "HistoryRelationshipView";
                // Each query produced gets a fixed alias and becomes the source for the next step,
                // so the composite keys query wraps the history query when both apply.
                sourceQuery = finalSql = historyQuery;
                lastSchema = _historyRelationshipTransform.GetSchema(pipeline, lastSchema);
            }

            var compositeKeysIncrementalQuery = _compositeKeysTransform.GenerateIncrementalQuery(sourceQuery, pipeline, lastSchema);
            if (compositeKeysIncrementalQuery != null)
            {
                compositeKeysIncrementalQuery.ExplicitAlias = "CompositeKeysView";
                sourceQuery = finalSql = compositeKeysIncrementalQuery;
                lastSchema = _compositeKeysTransform.GetSchema(pipeline, lastSchema);
            }

            if (finalSql == null)
                return null;

            return finalSql;
        }
    }
}
