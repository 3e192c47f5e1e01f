/*
 * Turns a pipeline step's ordered transforms into a chain of SQL views, where each transform's
 * query reads from the view made by the last transform that produced a query. BuildViews does this
 * chaining for both outputs: publishing names views with StepTransformViewId and creates published
 * views, while preview names them through the executor and creates preview views. The dependency
 * builders run the same chain against a dummy source table and a fixed name resolver, so they
 * gather view ids and pipeline references without real table names. The view sequences are lazy
 * and are only built as the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    internal class StepTransformsPublisher : IStepTransformsPublisher
    {
        public StepTransformsPublisher(
            ITableIdGeneratorFactory tableIdGeneratorFactory,
            ISqlStatementSettingsHydrater sqlStatementSettingsHydrater,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IPipelineParametersProvider pipelineParametersProvider)
        {
            _tableIdGeneratorFactory = tableIdGeneratorFactory;
            _sqlStatementSettingsHydrater = sqlStatementSettingsHydrater;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _pipelineParametersProvider = pipelineParametersProvider;
        }

        /// <summary>
        /// Reports the views the step would publish and the pipeline references behind each. The
        /// load type is fixed to FullLoad, and the queries built along the way are dropped.
        /// </summary>
        public IEnumerable<PipelineWarehouseViewDependency> BuildViewDependencies(
            IPipeline pipeline,
            IStep step)
        {
            return BuildPublishingViews(DummyTableForViewCreation, pipeline, step, ActualLoadType.FullLoad, new FakeNamedTableIdResolver())
                .Select(v => new PipelineWarehouseViewDependency(v.ViewId, v.PipelineReferences))
                ;
        }

        public void Publish(
            IProcessingContext context,
            IPipeline pipeline,
            IStep step,
            IWarehouseOperationContext warehouseContext,
            ActualLoadType actualLoadType,
            Serilog.ILogger logger,
            CancellationToken cancellationToken)
        {
            // Chains from the table held in context.LastCreatedTableId and resolves real names
            // through the executor's SchemaInfo. ForEach enumerates the lazy sequence, which is
            // what builds the queries and creates each view.
            BuildPublishingViews(context.LastCreatedTableId, pipeline, step, actualLoadType, warehouseContext.CommandExecutor.SchemaInfo)
                .ForEach(view => PublishView(context, pipeline, warehouseContext, view, logger, cancellationToken));
        }

        public void PublishPreview(
            IPreviewContext context,
            IPipeline pipeline,
            IStep step,
            IWarehouseCommandExecutor executor,
            Serilog.ILogger logger,
            CancellationToken cancellationToken)
        {
            // Preview counterpart of Publish over all of the step's transforms; preview always
            // chains with FullLoad (set in BuildPreviewingViews).
            PreviewTransforms(
                context,
                pipeline,
                step,
                executor,
                step.Transforms,
                logger, 
                cancellationToken);
        }

        public void PublishCalculationColumnPreview(
            IPreviewContext context,
            IPipeline pipeline,
            IStep step,
            IWarehouseCommandExecutor executor,
            ColumnId columnId,
            Serilog.ILogger logger,
            CancellationToken cancellationToken)
        {
            // Materialised once, so the same array feeds the preview chain and gives the count
            // used as the calculation view's number below.
            var preCalculationTransforms = step.PreCalculationTransforms.ToArray();

            PreviewTransforms(
                context,
                pipeline,
                step,
                executor,
                preCalculationTransforms,
                logger,
                cancellationToken);

            var displayNumber = pipeline.Steps.IndexOf(step);

            var calculationTransform = step.CalculationTransform;

            // Builds a query to detect the data type of the one column, reading from
            // context.LastCreatedTableId and using the schema as it stands before the calculation
            // transform.
            var query = calculationTransform.GenerateQueryForDataTypeDetection(
                context.LastCreatedTableId,
                pipeline,
                _pipelineParametersProvider,
                step.GetPreCalculationSchema(),
                _tableIdGeneratorFactory.CreateForPreview(executor),
                columnId);

            // The calculation view takes number preCalculationTransforms.Length; e.g. three
            // pre-calculation transforms that each yield a query take 0, 1 and 2, and this view
            // takes 3.
            var view = executor.CreatePreviewTempTransformViewTableId(
                context.PipelineName,
                displayNumber,
                calculationTransform.ViewNameSuffix,
                preCalculationTransforms.Length,
                step.Id);

            context.AddView(view);

            executor.CreateViewForPreview(
                view,
                query,
                logger,
                cancellationToken);
        }

        public void PublishSqlStepExpressionPreview(
            IPreviewContext context,
            IPipeline pipeline,
            ISqlStep step,
            IWarehouseCommandExecutor executor,
            Serilog.ILogger logger,
            CancellationToken cancellationToken)
        {
            // Hydrates the step's stored SQL settings with the reference factory, then wraps them
            // in one SqlTransform whose schema comes from a SqlSchemaTransform over the stored
            // settings; only this transform is previewed, not step.Transforms.
            IHydratedSqlStatementSettings sqlStatementSettings = _sqlStatementSettingsHydrater.Hydrate(step.SqlStatementSettings, _pipelineReferenceFactory);
            var sqlTransform = new SqlTransform(sqlStatementSettings, new SqlSchemaTransform(step.SqlStatementSettings));
            ITransform[] transforms = [sqlTransform];

            PreviewTransforms(context, pipeline, step, executor, transforms, logger, cancellationToken);
        }
        public IEnumerable<PipelineWarehouseViewDependency> BuildPreviewViewDependencies(
            IPipeline pipeline,
            IStep step,
            IWarehouseCommandExecutor executor)
        {
            // Preview counterpart of BuildViewDependencies: the same dummy source and fixed names,
            // but view ids come from the executor's preview naming.
            return BuildPreviewingViews(
                DummyTableForViewCreation,
                pipeline,
                step,
                executor,
                step.Transforms,
                new FakeNamedTableIdResolver())
                .Select(v => new PipelineWarehouseViewDependency(v.ViewId, v.PipelineReferences));
        }

        /// <summary>
        /// Maps any table id to one fixed name, so queries can be generated without a warehouse
        /// lookup; callers using it keep only view ids and references.
        /// </summary>
        private class FakeNamedTableIdResolver : INamedTableIdResolver
        {
            public NamedTableId Resolve(ITableId tableId) => new("Some schema", "Some table name");
        }

        private IEnumerable<PipelinePreviewView> BuildPreviewingViews(
            ITableId initialTable,
            IPipeline pipeline,
            IStep step,
            IWarehouseCommandExecutor executor,
            IEnumerable<ITransform> transforms,
            INamedTableIdResolver namedTableIdResolver)
        {
            // Position of the step in the pipeline, part of every view name this step creates.
            var displayNumber = pipeline.Steps.IndexOf(step);
            // Always FullLoad; view ids are preview temp views named from the pipeline's derived
            // database, the step position, the transform suffix, the view number and the step id.
            return BuildViews<PipelinePreviewView, StepTransformPreviewViewId>(
                transforms,
                initialTable,
                pipeline,
                step,
                ActualLoadType.FullLoad,
                _tableIdGeneratorFactory.CreateForPreview(executor),
                (viewNameSuffix, transformNumber) =>
                    executor.CreatePreviewTempTransformViewTableId(pipeline.DerivedPipelineName.Database, displayNumber, viewNameSuffix, transformNumber, step.Id),
                (query, references, viewId) => new PipelinePreviewView(query, references, viewId),
                namedTableIdResolver
            );
        }

        private IEnumerable<PipelineWarehouseView> BuildPublishingViews(
            ITableId initialTable,
            IPipeline pipeline,
            IStep step,
            ActualLoadType actualLoadType,
            INamedTableIdResolver namedTableIdResolver)
        {
            var displayNumber = pipeline.Steps.IndexOf(step);
            // Publishing ids use the same parts as preview names but as StepTransformViewId, and
            // intermediate table ids come from the process generator rather than the preview one.
            return BuildViews<PipelineWarehouseView, StepTransformViewId>(
                step.Transforms,
                initialTable,
                pipeline,
                step,
                actualLoadType,
                _tableIdGeneratorFactory.CreateForProcess(),
                (viewNameSuffix, transformNumber) =>
                    new(pipeline.DerivedPipelineName.Database, displayNumber, viewNameSuffix, transformNumber, step.Id),
                (query, references, viewId) => new PipelineWarehouseView(query, references, viewId),
                namedTableIdResolver);
        }

        private void PreviewTransforms(
            IPreviewContext context,
            IPipeline pipeline,
            IStep step,
            IWarehouseCommandExecutor executor,
            IEnumerable<ITransform> transforms,
            Serilog.ILogger logger,
            CancellationToken cancellationToken)
        {
            BuildPreviewingViews(
                context.LastCreatedTableId,
                pipeline,
                step,
                executor,
                transforms,
                executor.SchemaInfo)
                .ForEach(v => PublishPreviewView(context, executor, v, logger, cancellationToken));
        }

        private static void PublishView(
            IProcessingContextBase context,
            IPipeline pipeline,
            IWarehouseOperationContext warehouseContext,
            PipelineWarehouseView view,
            Serilog.ILogger logger,
            CancellationToken cancellationToken)
        {
            // Records the view in the processing context, then has the warehouse context create it
            // from the query and store it as published for this pipeline.
            context.AddView(view.ViewId);

            warehouseContext.CreateAndStorePublishedView(view.ViewId, view.Query, pipeline, logger, cancellationToken);
        }

        private static void PublishPreviewView(
            IProcessingContextBase context,
            IWarehouseCommandExecutor executor,
            PipelinePreviewView view,
            Serilog.ILogger logger,
            CancellationToken cancellationToken)
        {
            context.AddView(view.ViewId);

            executor.CreateViewForPreview(view.ViewId, view.Query, logger, cancellationToken);
        }

        /// <summary>
        /// The constraints let one loop serve both outputs: each TViewId is an ITableId so it can
        /// become the next transform's source, and each result is a PipelineWarehouseView.
        /// </summary>
        private IEnumerable<TWarehouseView> BuildViews<TWarehouseView, TViewId>(
            IEnumerable<ITransform> transforms,
            ITableId initialTable,
            IPipeline pipeline,
            IStep step,
            ActualLoadType actualLoadType,
            ITableIdGenerator tableIdGenerator,
            Func<string, int, TViewId> viewTableIdGenerator,
            Func<IQuerySql, IReadOnlyList<IPipelineReference>, TViewId, TWarehouseView> warehouseViewGenerator,
            INamedTableIdResolver namedTableIdResolver)
            where TWarehouseView : PipelineWarehouseView
            where TViewId : ITableId
        {
            // Counts only views actually emitted, so view numbers stay contiguous when some
            // transforms produce no query.
            int transformNumber = 0;
            var schema = step.InputSchema;
            var lastCreatedTableId = initialTable;

            foreach (var transform in transforms)
            {
                var query =
                    transform.GenerateQuery(
                        lastCreatedTableId,
                        pipeline,
                        _pipelineParametersProvider,
                        schema,
                        actualLoadType,
                        tableIdGenerator,
                        namedTableIdResolver);

                // A transform with no query makes no view and leaves the source table as it was,
                // but still changes the schema below; e.g. transforms A (query), B (none), C
                // (query) give views 0 and 1, and C reads A's view with the schema after A and B.
                if (query is not null)
                {
                    var view = viewTableIdGenerator(transform.ViewNameSuffix, transformNumber);
                    lastCreatedTableId = view;
                    // The spread copies the transform's references into a new collection as each
                    // view is yielded.
                    yield return warehouseViewGenerator(query, [.. transform.PipelineReferences], view);
                    transformNumber++;
                }

                // Runs for every transform in order, so each next transform gets the schema
                // produced by all the ones before it.
                schema = transform.GetSchema(schema);
            }
        }

        /// <summary>
        /// Redeclares ViewId as IPreviewTableId so PublishPreviewView can pass it to
        /// CreateViewForPreview without a cast.
        /// </summary>
        private record PipelinePreviewView(
            IQuerySql Query,
            IReadOnlyList<IPipelineReference> PipelineReferences,
            IPreviewTableId ViewId)
            : PipelineWarehouseView(Query, PipelineReferences, ViewId)
        {
            public new IPreviewTableId ViewId { get; } = ViewId;
        }

        /// <summary>
        /// Expression-bodied, so each access builds a new NamedTableId.
        /// </summary>
        private static NamedTableId DummyTableForViewCreation => new("dummy", "table");

        private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;
        private readonly ISqlStatementSettingsHydrater _sqlStatementSettingsHydrater;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
        private readonly IPipelineParametersProvider _pipelineParametersProvider;
    }
}
