/*
 * Keeps a pipeline's dimension pivot step in line with a list of dimensions. The step is found by
 * a fixed id; when none exists, a SQL step named Pivot is added after the last step. Work happens
 * only when that step is a SQL step. Pivot SQL built from the pipeline's key columns and the
 * dimensions is written into the step and applied, which regenerates its columns through a
 * dimension-aware column factory. Afterwards, warehouse and analytics keys and relationships that
 * still reference the dimension code columns are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline
{
    public class DynamicsNavDimensionLookupPipelineStepUpdater : IDynamicsNavDimensionLookupPipelineStepUpdater
    {
        private readonly IDynamicsNavDimensionLookupPipelineKeysProvider _dimensionLookupPipelineKeysProvider;
        private readonly IDynamicsNavDimensionPivotSqlStatementBuilder _dimensionPivotSqlStatementBuilder;
        private readonly IPipelineRelationshipMutator _relationshipMutator;
        private readonly IValidatingPublishSqlPreviewJobFactory _publishSqlPreviewJobFactory;
        private readonly IPreviewJobErrorMessageGenerator _previewJobErrorMessageGenerator;
        private readonly ISqlExpressionPreviewErrorMessageProvider _sqlExpressionPreviewErrorMessageProvider;
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IAddAndUpdateColumnsStepCascader _addAndUpdateColumnsStepCascader;
        private readonly IRemoveOrphanedInputColumnsUpdater _removeOrphanedInputColumnsUpdater;
        private readonly IDynamicsNavDimensionColumnNameResolver _dimensionColumnNameResolver;
        private readonly IStepAdder _stepAdder;
        private readonly ILogger _logger;
        /// <summary>
        /// Fixed id that lets later runs find the same pivot step again instead of adding a second
        /// one.
        /// </summary>
        private static readonly Guid PivotStepId = new Guid("A3739339-5EE7-43CF-A568-94FA851897E6");

        public DynamicsNavDimensionLookupPipelineStepUpdater(
            IDynamicsNavDimensionLookupPipelineKeysProvider dimensionLookupPipelineKeysProvider,
            IDynamicsNavDimensionPivotSqlStatementBuilder dimensionPivotSqlStatementBuilder,
            IPipelineRelationshipMutator relationshipMutator,
            IValidatingPublishSqlPreviewJobFactory publishSqlPreviewJobFactory,
            IPreviewJobErrorMessageGenerator previewJobErrorMessageGenerator,
            ISqlExpressionPreviewErrorMessageProvider sqlExpressionPreviewErrorMessageProvider,
            IWarehouseOperationContext warehouseOperationContext,
            IAddAndUpdateColumnsStepCascader addAndUpdateColumnsStepCascader,
            IRemoveOrphanedInputColumnsUpdater removeOrphanedInputColumnsUpdater,
            IDynamicsNavDimensionColumnNameResolver dimensionColumnNameResolver,
            IStepAdder stepAdder,
            ILogger logger)
        {
            _dimensionLookupPipelineKeysProvider = dimensionLookupPipelineKeysProvider;
            _dimensionPivotSqlStatementBuilder = dimensionPivotSqlStatementBuilder;
            _relationshipMutator = relationshipMutator;
            _publishSqlPreviewJobFactory = publishSqlPreviewJobFactory;
            _previewJobErrorMessageGenerator = previewJobErrorMessageGenerator;
            _sqlExpressionPreviewErrorMessageProvider = sqlExpressionPreviewErrorMessageProvider;
            _warehouseOperationContext = warehouseOperationContext;
            _addAndUpdateColumnsStepCascader = addAndUpdateColumnsStepCascader;
            _removeOrphanedInputColumnsUpdater = removeOrphanedInputColumnsUpdater;
            _dimensionColumnNameResolver = dimensionColumnNameResolver;
            _stepAdder = stepAdder;
            _logger = logger;
        }

        /// <summary>
        /// Entry point. If a step with the pivot id exists but is not a SQL step, the method
        /// returns without changes.
        /// </summary>
        public async Task UpdatePivotStep(
            IPipeline pipeline,
            IReadOnlyList<IDynamicsNavDimension> availableDimensions,
            CancellationToken cancellationToken)
        {
            var pivotStep = GetOrCreatePivotStep(pipeline);

            // Only the fourth handler, which receives the SQL step variant, does any work; every
            // other step kind completes immediately.
            await pivotStep.Match(
                    _ => Task.CompletedTask,
                    _ => Task.CompletedTask,
                    _ => Task.CompletedTask,
                    sql => UpdateStep(pipeline, sql, availableDimensions, cancellationToken),
                    _ => Task.CompletedTask,
                    _ => Task.CompletedTask,
                    _ => Task.CompletedTask,
                    _ => Task.CompletedTask,
                    _ => Task.CompletedTask,
                    _ => Task.CompletedTask,
                    _ => Task.CompletedTask,
                    _ => Task.CompletedTask)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the step with the pivot id, adding it first if absent. Adding requires the
        /// pipeline to already have at least one step, because the new step is placed after the
        /// last one.
        /// </summary>
        private IStep GetOrCreatePivotStep(IPipeline pipeline)
        {
            if (pipeline.Steps.None(s => s.Id == PivotStepId))
            {
                _stepAdder.AddStep(
                    pipeline,
                    pipeline.Steps.Last().Id,
                    new SqlStepFactory(),
                    newStepId: PivotStepId,
                    name: "Pivot");
            }

            // The lookup goes through the pipeline indexer, so a step that was just added is
            // returned as well as one that already existed.
            return pipeline[PivotStepId];
        }

        /// <summary>
        /// Order matters: the statement is set before it is applied, and the pivot column
        /// references are removed only after the applier has rebuilt the step's columns.
        /// </summary>
        private async Task UpdateStep(
            IPipeline pipeline,
            ISqlStep sqlStep,
            IReadOnlyList<IDynamicsNavDimension> dimensions,
            CancellationToken cancellationToken)
        {
            // The key columns are passed by database name, not display name, so the builder works
            // with SQL identifiers.
            var sql = _dimensionPivotSqlStatementBuilder.Build(KeyColumnNames(pipeline), dimensions);
            sqlStep.HydratedSqlStatementSettings.SetTokenlessExpression(sql);

            // A new applier is built for each call, because its column factory captures this
            // call's dimension list.
            await SqlStepExpressionApplier(dimensions).Apply(pipeline, sqlStep, cancellationToken).ConfigureAwait(false);
            RemovePivotColumnsReference(pipeline);
        }

        /// <summary>
        /// Wires the shared services into an applier whose column factory maps result columns back
        /// to dimensions. Column analytics population is replaced by a no-op, so new pivot columns
        /// get no analytics.
        /// </summary>
        private ISqlStepExpressionApplier SqlStepExpressionApplier(IReadOnlyList<IDynamicsNavDimension> dimensions)
        {
            var factory = new DynamicsNavDimensionLookupStepColumnFactory(_dimensionColumnNameResolver, dimensions);
            return new SqlStepExpressionApplier(
                _publishSqlPreviewJobFactory,
                _previewJobErrorMessageGenerator,
                _sqlExpressionPreviewErrorMessageProvider,
                _warehouseOperationContext,
                factory,
                new NullColumnAnalyticsPopulator(),
                _addAndUpdateColumnsStepCascader,
                _removeOrphanedInputColumnsUpdater,
                _logger);
        }

        /// <summary>
        /// Database names of the key columns, as reported by the keys provider for this pipeline.
        /// </summary>
        private IEnumerable<string> KeyColumnNames(IPipeline pipeline) => _dimensionLookupPipelineKeysProvider
            .Get(pipeline)
            .Select(c => c.Name.Database.Value);

        /// <summary>
        /// Removes the dimension code column as a warehouse key and as an analytics key. It then
        /// deletes every relationship whose local columns include the dimension code or dimension
        /// value code column.
        /// </summary>
        private void RemovePivotColumnsReference(IPipeline pipeline)
        {
            var columnId = new ColumnId(DynamicsNavSchema.DimensionColumns.DimensionCode);
            pipeline.RemoveWarehouseKey(columnId);
            pipeline.Analytics.RemoveKey(columnId);

            pipeline.AllRelationships
                .Where(HasPivotColumnsReference)
                .ForEach(r => RemoveRelationship(pipeline, r));
        }

        /// <summary>
        /// True when any local column of the relationship is either the dimension code column or
        /// the dimension value code column.
        /// </summary>
        private static bool HasPivotColumnsReference(IRelationship relationship) => relationship.LocalColumns().Any(c =>
            c.ColumnId == new ColumnId(DynamicsNavSchema.DimensionColumns.DimensionCode) ||
            c.ColumnId == new ColumnId(DynamicsNavSchema.DimensionColumns.DimensionValueCode));

        /// <summary>
        /// Deletion goes through the relationship mutator by relationship id rather than touching
        /// the pipeline's relationships directly.
        /// </summary>
        private void RemoveRelationship(IPipeline pipeline, IRelationship relationship)
        {
            _relationshipMutator.DeleteRelationship(pipeline, relationship.Id);
        }

        /// <summary>
        /// No-op populator, so applying the pivot SQL adds no analytics to the generated columns.
        /// </summary>
        private class NullColumnAnalyticsPopulator : IColumnAnalyticsPopulator
        {
            public void Populate(
                IColumn column,
                IStepDataInfo dataInfo,
                IReadOnlyList<ICubeRelationship> cubeRelationships,
                IPipelineAnalytics analytics)
            {
            }
        }
    }
}
