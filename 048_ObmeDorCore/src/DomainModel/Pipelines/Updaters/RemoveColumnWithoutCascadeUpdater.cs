/*
 * Removes the settings for one column, or for a step's primary key, from a single step of a
 * pipeline. The step is looked up by id and only that step's settings are changed. Calculation and
 * lookup settings are reached on any step. Aggregate, history and unpivot settings need the step
 * to be cast to its step interface, and the cast throws if the step is of another kind. The class
 * holds no state and is registered as a single instance.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance(As = new[] { typeof(IRemoveColumnWithoutCascadeUpdater) })]
    public class RemoveColumnWithoutCascadeUpdater : IRemoveColumnWithoutCascadeUpdater
    {
        #region Implementation of IRemoveColumnWithoutCascadeUpdater

        public void RemoveCalculation(
            IPipeline pipeline,
            Guid stepId,
            ColumnId columnId)
        {
            pipeline[stepId].CalculationTransformSettings.RemoveSettings(columnId);
        }

        public void RemoveLookup(
            IPipeline pipeline,
            Guid stepId,
            ColumnId columnId)
        {
            pipeline[stepId].LookupTransformSettings.RemoveSettings(columnId);
        }

        public void RemoveAggregation(
            IPipeline pipeline,
            Guid stepId,
            ColumnId columnId)
        {
            ((Steps.IAggregateStep)pipeline[stepId]).AggregateSettings.RemoveSettings(columnId);
        }

        // Aggregate primary-key settings are not kept per column, so the whole entry is cleared to
        // null.
        public void RemovePrimaryKeyAggregation(
            IPipeline pipeline,
            Guid stepId)
        {
            ((Steps.IAggregateStep)pipeline[stepId]).AggregateSettings.PrimaryKeySettings = null;
        }

        public void RemoveHistoryTrackingColumn(
            IPipeline pipeline,
            Guid stepId,
            ColumnId columnId)
        {
            ((Steps.IHistoryStep)pipeline[stepId]).HistorySettings.RemoveSettings(columnId);
        }

        // Unpivot keeps separate lists for measure, pass-through and unpivoted columns, and each
        // of the three methods removes from just one of them.
        public void RemoveUnpivotMeasure(
            IPipeline pipeline,
            Guid stepId,
            ColumnId columnId)
        {
            ((Steps.IUnpivotStep)pipeline[stepId]).UnpivotSettings.RemoveMeasureSettings(columnId);
        }

        public void RemoveUnpivotPassThrough(
            IPipeline pipeline,
            Guid stepId,
            ColumnId columnId)
        {
            ((Steps.IUnpivotStep)pipeline[stepId]).UnpivotSettings.RemovePassThroughSettings(columnId);
        }

        public void RemoveUnpivotColumn(
            IPipeline pipeline,
            Guid stepId,
            ColumnId columnId)
        {
            ((Steps.IUnpivotStep)pipeline[stepId]).UnpivotSettings.RemoveUnpivot(columnId);
        }

        #endregion
    }
}
