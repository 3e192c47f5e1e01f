/*
 * Removes columns from one step of a pipeline. For each column, the step's transforms are checked
 * from last to first. The first transform that uses the column removes or clears its own setting
 * through the injected updaters and so claims the column. Unclaimed columns are then split by
 * whether the preceding step's output schema has them: those it has are unmapped, and the rest are
 * removed from the step.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance(As = new[] { typeof(IRemoveColumnsUpdater) })]
    public class RemoveColumnsUpdater : IRemoveColumnsUpdater
    {
        private readonly IRemoveColumnWithoutCascadeUpdater _removeColumnWithoutCascadeUpdater;
        private readonly IUnmapColumnsUpdater _unmapColumnsUpdater;
        private readonly StepCascaders.StepUpdaters.IRemoveColumnsStepUpdater _removeColumnsStepUpdater;
        private readonly IRemoveUnionMappingUpdater _removeUnionMappingUpdater;

        public RemoveColumnsUpdater(
            IRemoveColumnWithoutCascadeUpdater removeColumnWithoutCascadeUpdater,
            IUnmapColumnsUpdater unmapColumnsUpdater,
            StepCascaders.StepUpdaters.IRemoveColumnsStepUpdater removeColumnsStepUpdater,
            IRemoveUnionMappingUpdater removeUnionMappingUpdater)
        {
            _removeColumnWithoutCascadeUpdater = removeColumnWithoutCascadeUpdater;
            _unmapColumnsUpdater = unmapColumnsUpdater;
            _removeColumnsStepUpdater = removeColumnsStepUpdater;
            _removeUnionMappingUpdater = removeUnionMappingUpdater;
        }

        public void RemoveColumns(IPipeline pipeline, Guid stepId, IEnumerable<ColumnId> columnIds)
        {
            var step = pipeline[stepId];
            // ToList runs the side-effecting transform handlers exactly once per column, and
            // re-enumerating a deferred query here would run them again.
            var columnIdsAsList = columnIds.Where(c => !RemoveColumnModifiedByTransform(pipeline, step, c)).ToList();
            var previousStepSchema = GetPreviousStepOutputSchema(pipeline, step);
            // For example, with unclaimed ids A (present upstream) and B (absent upstream),
            // unmappedColumns is [A] and deletedColumns is [B].
            var unmappedColumns = columnIdsAsList.Where(c => previousStepSchema[c] != null).ToList();
            var deletedColumns = columnIdsAsList.Where(c => previousStepSchema[c] == null).ToList();

            _unmapColumnsUpdater.UnmapColumns(step, unmappedColumns);
            _removeColumnsStepUpdater.RemoveColumns(step, deletedColumns);
        }

        private static IPipelineTableSchema GetPreviousStepOutputSchema(IPipeline pipeline, IStep step)
        {
            // The id of the step before this one is resolved first, and the iterator's
            // PreviousStepSchema is read from an iterator created at that id.
            var id = new StepCommandWorker(pipeline).GetIdOfPrecedingStep(step.Id);
            return new StepIteratorFactory(pipeline).CreateStepIterator(id)
                .PreviousStepSchema;
        }

        // Reversing makes the search start at the last transform, so the latest transform that
        // touches a column is the one that handles it.
        private static IEnumerable<IWarehouseTransformSettings> GetTransformsInCorrectOrder(IStep step) =>
            step.TransformSettings.Reverse();

        private bool RemoveColumnModifiedByTransform(IPipeline pipeline, IStep step, ColumnId columnId)
        {
            foreach (var transform in GetTransformsInCorrectOrder(step))
            {
                // Match dispatches on the concrete settings kind. Kinds whose lambdas return false
                // never claim a column, so the search moves on to earlier transforms. The first
                // true ends the loop, so at most one transform is changed per column.
                if (transform.Match(
                    aggregateSettings => RemoveSettingsUsingColumn(pipeline, step, aggregateSettings, columnId),
                    columnMappingTransformSettings => false,
                    filterSettings => false,
                    historySettings => RemoveSettingsUsingColumn(pipeline, step, historySettings, columnId),
                    calcValueTransformSettings => RemoveSettingsUsingColumn(pipeline, step, calcValueTransformSettings, columnId),
                    historyCompensatingSettings => UpdateTransform(historyCompensatingSettings, columnId),
                    historyScdSettings => UpdateTransform(historyScdSettings, columnId),
                    historySnapshottingSettings => UpdateTransform(historySnapshottingSettings, columnId),
                    lookupTransform => RemoveSettingsUsingColumn(pipeline, step, lookupTransform, columnId),
                    sqlStatementSettings => UnmapColumnFromNoSchemaTransform(step, sqlStatementSettings, columnId),
                    unionSettings => UnmapColumnFromUnionSettings(pipeline, step, unionSettings, columnId),
                    unmapTransformSettings => false,
                    unpivotSettings => RemoveColumnUsedInUnpivot(pipeline, step, unpivotSettings, columnId),
                    commonOutputTransformSettings => false,
                    classificationSettings => false,
                    restSettings => false,
                    forecastingSettings => false))
                {
                    return true;
                }
            }

            return false;
        }

        // A union claims the column only when it holds a column mapping for it, and that mapping
        // is removed through the injected updater.
        private bool UnmapColumnFromUnionSettings(IPipeline pipeline, IStep step, UnionSettings settings, ColumnId columnId)
        {
            var mapping = settings.GetColumnSettings(columnId);

            if (mapping != null)
            {
                _removeUnionMappingUpdater.RemoveUnionMapping(pipeline, step.Id, mapping);
                return true;
            }

            return false;
        }

        private bool RemoveSettingsUsingColumn(IPipeline pipeline, IStep step, AggregateSettings settings, ColumnId columnId)
        {
            // The primary-key aggregation is checked before the per-column aggregation settings,
            // so a primary-key output column removes the primary-key aggregation.
            if (Equals(settings.PrimaryKeySettings?.OutputColumnId, columnId))
            {
                _removeColumnWithoutCascadeUpdater.RemovePrimaryKeyAggregation(pipeline, step.Id);
                return true;
            }

            if (settings.GetColumnSettings(columnId) != null)
            {
                _removeColumnWithoutCascadeUpdater.RemoveAggregation(pipeline, step.Id, columnId);
                return true;
            }

            // With no aggregate setting, the column is still claimed when it is in the step's
            // input schema, so it ends up in neither the unmap list nor the delete list.
            return step.InputSchema[columnId] != null;
        }

        private bool RemoveSettingsUsingColumn(IPipeline pipeline, IStep step, LookupTransformSettings settings, ColumnId columnId)
        {
            if (settings.GetColumnSettings(columnId) != null)
            {
                _removeColumnWithoutCascadeUpdater.RemoveLookup(pipeline, step.Id, columnId);
                return true;
            }

            return false;
        }

        private bool RemoveSettingsUsingColumn(IPipeline pipeline, IStep step, CalculationTransformSettings settings, ColumnId columnId)
        {
            if (settings.GetColumnSettings(columnId) != null)
            {
                _removeColumnWithoutCascadeUpdater.RemoveCalculation(pipeline, step.Id, columnId);
                return true;
            }

            return false;
        }

        // The compensating column is checked before the revision date, and only one of them is
        // cleared per call.
        private static bool UpdateTransform(HistoryCompensatingSettings settings, ColumnId columnId)
        {
            if (Equals(settings.CompensatingColumnSettings?.OutputColumnId, columnId))
            {
                settings.CompensatingColumnSettings = null;
                return true;
            }

            if (Equals(settings.RevisionDate?.OutputColumnId, columnId))
            {
                settings.RevisionDate = null;
                return true;
            }

            return false;
        }

        private static bool UpdateTransform(HistoryScdSettings settings, ColumnId columnId)
        {
            if (Equals(settings.RevisionDate?.OutputColumnId, columnId))
            {
                settings.RevisionDate = null;
                return true;
            }

            return false;
        }

        private static bool UpdateTransform(HistorySnapshottingSettings settings, ColumnId columnId)
        {
            if (Equals(settings.SnapshotDateColumnSettings?.OutputColumnId, columnId))
            {
                // The match is read from settings, but the clearing goes through the nested
                // SnapshottingSettings object.
                settings.SnapshottingSettings.SnapshotDateColumnSettings = null;
                return true;
            }

            return false;
        }

        // Always returns true after unmapping the column directly, so earlier transforms are never
        // checked and the column never reaches the split in RemoveColumns.
        private bool UnmapColumnFromNoSchemaTransform(IStep step, SqlStatementSettings settings, ColumnId columnId)
        {
            _unmapColumnsUpdater.UnmapColumns(step, new[] { columnId });
            return true;
        }

        // The checks run in order: pass-through, then measure, then unpivot column, and only the
        // first match is removed.
        private bool RemoveColumnUsedInUnpivot(IPipeline pipeline, IStep step, UnpivotSettings settings, ColumnId columnId)
        {
            if (settings.GetPassThroughColumnSettings(columnId) != null)
            {
                _removeColumnWithoutCascadeUpdater.RemoveUnpivotPassThrough(pipeline, step.Id, columnId);
                return true;
            }

            if (settings.GetMeasureColumnSettings(columnId) != null)
            {
                _removeColumnWithoutCascadeUpdater.RemoveUnpivotMeasure(pipeline, step.Id, columnId);
                return true;
            }

            // SingleOrDefault throws if more than one unpivot setting has this column as its
            // input.
            if (settings.UnpivotColumnSettings.SingleOrDefault(s => s.InputColumnId == columnId) != null)
            {
                _removeColumnWithoutCascadeUpdater.RemoveUnpivotColumn(pipeline, step.Id, columnId);
                return true;
            }

            return false;
        }

        // A history transform claims the column only when it tracks that column, and the tracking
        // column is then removed through the injected updater.
        private bool RemoveSettingsUsingColumn(IPipeline pipeline, IStep step, HistorySettings settings, ColumnId columnId)
        {
            if (settings.GetSettings(columnId) != null)
            {
                _removeColumnWithoutCascadeUpdater.RemoveHistoryTrackingColumn(pipeline, step.Id, columnId);
                return true;
            }

            return false;
        }
    }
}
