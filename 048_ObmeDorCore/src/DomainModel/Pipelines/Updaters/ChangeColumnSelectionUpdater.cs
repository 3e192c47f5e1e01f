/*
 * Applies a change in a loader's column selection to a pipeline. It adds the columns to be added
 * to the loader's ColumnSelection, optionally gives newly selected columns a display-name
 * override, then removes the columns to be removed and resets their overrides. The three public
 * entry points all funnel into one private method; they differ only in whether the changes are
 * built from a plain list of selected columns and whether the call counts as the initial
 * selection. Overrides and the step cascade are applied only on the first branch of the loader's
 * Switch, and the other branch does nothing. The column difference updater runs last, once the
 * loader's selection has been changed.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class ChangeColumnSelectionUpdater : IChangeColumnSelectionUpdater
    {
        private readonly IColumnDifferenceUpdater _columnDifferenceUpdater;
        private readonly IChangeColumnStepCascader _changeColumnStepCascader;

        public ChangeColumnSelectionUpdater(IColumnDifferenceUpdater columnDifferenceUpdater, IChangeColumnStepCascader changeColumnStepCascader)
        {
            _columnDifferenceUpdater = columnDifferenceUpdater;
            _changeColumnStepCascader = changeColumnStepCascader;
        }

        /// <summary>
        /// Initial path: with the display-name switch on, existing overrides are kept and a cascade
        /// through the pipeline's steps follows.
        /// </summary>
        public void SetInitialColumnSelection(IEnumerable<ColumnId> selectedColumns, IPipeline<ILoaderWithColumnSelection> pipeline)
        {
            UpdateColumnSelection(new ColumnSelectionChanges(pipeline.Loader, selectedColumns), pipeline, true);
        }

        public void UpdateColumnSelection(IEnumerable<ColumnId> selectedColumns, IPipeline<ILoaderWithColumnSelection> pipeline)
        {
            UpdateColumnSelection(new ColumnSelectionChanges(pipeline.Loader, selectedColumns), pipeline, false);
        }

        public void UpdateColumnSelection(IColumnSelectionChanges changes, IPipeline<ILoaderWithColumnSelection> pipeline)
        {
            UpdateColumnSelection(changes, pipeline, false);
        }

        private void UpdateColumnSelection(IColumnSelectionChanges changes, IPipeline<ILoaderWithColumnSelection> pipeline, bool initialSelection)
        {
            // Column ids are read from the staging schema before any selection change is made, and
            // this snapshot is what the difference updater receives at the end.
            var allColumnIds = pipeline.Loader.StagingSchema.Columns.Select(c => c.Id).ToArray();
            AddRequiredColumnsToSelection(changes, pipeline);

            // Overrides are set after additions and before removals, so a column id that appears
            // in both lists ends with its override reset to default.
            if (ModellerCoreSwitch.PreferDisplayNames.Enabled)
            {
                SetColumnOverridesForNewlySelectedColumns(changes, pipeline, initialSelection);
            }

            RemoveRequiredColumnsFromSelection(changes, pipeline);
            _columnDifferenceUpdater.Update(allColumnIds, pipeline);
        }

        private static void AddRequiredColumnsToSelection(IColumnSelectionChanges columnSelectionChanges, IPipeline<ILoaderWithColumnSelection> pipeline)
        {
            var loader = pipeline.Loader;
            foreach (var column in columnSelectionChanges.ColumnsToBeAdded)
            {
                loader.ColumnSelection.AddColumn(column.Id);
            }
        }

        private void SetColumnOverridesForNewlySelectedColumns(IColumnSelectionChanges columnSelectionChanges, IPipeline<ILoaderWithColumnSelection> pipeline, bool initialSelection)
        {
            var loader = pipeline.Loader;

            // On the initial selection every selected column gets an override, not only the added
            // ones, but an override that already exists is left untouched; the cascade then
            // receives all selected ids in one call.
            if (initialSelection)
            {
                foreach (var column in columnSelectionChanges.SelectedColumns)
                {
                    loader.Switch(
                        dataSourceTableLoader =>
                            {
                                if (dataSourceTableLoader.OverrideSettings.GetOverride(column.Id) == null)
                                {
                                    dataSourceTableLoader.OverrideSettings.SetOverride(column.Id, new LoaderColumnUpdateOptions(new DatabaseObjectName(column.Name.Display)));
                                }
                            },
                        _ => {});
                }

                loader.Switch(
                    _ => _changeColumnStepCascader.CascadeColumnChangesInPipeline(pipeline, columnSelectionChanges.SelectedColumns.Select(c => c.Id).ToArray()),
                    _ => {});
            }
            else
            {
                // Later updates overwrite the override of each added column unconditionally and
                // never trigger the step cascade.
                foreach (var column in columnSelectionChanges.ColumnsToBeAdded)
                {
                    loader.Switch(
                        dataSourceTableLoader => dataSourceTableLoader.OverrideSettings.SetOverride(column.Id, new LoaderColumnUpdateOptions(new DatabaseObjectName(column.Name.Display))),
                        _ => { });
                }
            }
        }

        private static void RemoveRequiredColumnsFromSelection(IColumnSelectionChanges columnSelectionChanges, IPipeline<ILoaderWithColumnSelection> pipeline)
        {
            var loader = pipeline.Loader;
            foreach (var columnId in columnSelectionChanges.ColumnsToBeRemoved)
            {
                loader.ColumnSelection.RemoveColumn(columnId);
            }

            // Each removed column has its override reset to default on the first Switch branch,
            // after all removed columns have left the selection.
            foreach (var columnId in columnSelectionChanges.ColumnsToBeRemoved)
            {
                loader.Switch(
                    dataSourceTableLoader =>  dataSourceTableLoader.OverrideSettings.SetOverride(columnId, default),
                    _ => { });
            }
        }
    }
}
