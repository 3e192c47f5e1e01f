/*
 * Reconciles the pipeline's steps with a change in the loader's staging columns, given the ids
 * that were staged before. It splits the columns into newly selected ones, present now but not
 * before, and deselected ids, present before but not now. New columns are added to all steps and
 * remapped on the first step; deselected ones then lose their loader overrides and are removed
 * from the initial step. For example, previous {A, B} and current {B, C} give C as new and A as
 * deselected, while B is untouched.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public class ColumnDifferenceUpdater : IColumnDifferenceUpdater
{
    private readonly IAddColumnStepCascader              addColumnStepCascader;
    private readonly IRemapSelectedColumnOnFirstStepUpdater remapSelectedColumnOnFirstStepUpdater;
    private readonly IResetColumnForInitialStepUpdater   resetColumnForInitialStepUpdater;
    private readonly IRemoveColumnsCascader              removeColumnsCascader;

    public ColumnDifferenceUpdater
    (
        IAddColumnStepCascader                 addColumnStepCascader,
        IRemapSelectedColumnOnFirstStepUpdater remapSelectedColumnOnFirstStepUpdater,
        IResetColumnForInitialStepUpdater      resetColumnForInitialStepUpdater,
        IRemoveColumnsCascader                 removeColumnsCascader
    )
    {
        this.addColumnStepCascader              = addColumnStepCascader;
        this.remapSelectedColumnOnFirstStepUpdater = remapSelectedColumnOnFirstStepUpdater;
        this.resetColumnForInitialStepUpdater   = resetColumnForInitialStepUpdater;
        this.removeColumnsCascader              = removeColumnsCascader;
    }

    public void Update(IEnumerable<ColumnId> previousStagingColumnIds, IPipeline pipeline)
    {
        // Hash sets give constant-time membership checks and collapse duplicate ids in the
        // previous list.
        var previousColumnIds     = previousStagingColumnIds.ToHashSet();
        var stagingSchemaColumns  = StagingSchemaColumns(pipeline);
        var currentColumnIds      = stagingSchemaColumns.Select(c => c.Id).ToHashSet();
        // Kept as whole columns in schema order, because the remap step takes columns rather than
        // ids.
        var newlySelectedColumns  = stagingSchemaColumns.Where(c => !previousColumnIds.Contains(c.Id)).ToArray();
        var deselectedColumnIds   = previousColumnIds.Where(id => !currentColumnIds.Contains(id)).ToArray();

        UpdateNewlySelectedColumns(pipeline, newlySelectedColumns);
        UpdateDeselectedColumns(pipeline, deselectedColumnIds);
    }

    private void UpdateNewlySelectedColumns(IPipeline pipeline, IReadOnlyList<IColumn> newlySelectedColumns)
    {
        // Both branches are skipped on empty input, so an unchanged selection calls no
        // collaborator.
        if (newlySelectedColumns.Any())
        {
            addColumnStepCascader.CascadeAddColumnsForAllSteps(newlySelectedColumns.Select(c => c.Id).ToArray(), pipeline);
            remapSelectedColumnOnFirstStepUpdater.RemapColumnsOnFirstStep(pipeline, newlySelectedColumns);
        }
    }

    private void UpdateDeselectedColumns(IPipeline pipeline, IReadOnlyList<ColumnId> deselectedColumnIds)
    {
        if (deselectedColumnIds.Any())
        {
            resetColumnForInitialStepUpdater.RemoveLoaderOverrides(pipeline, deselectedColumnIds);
            removeColumnsCascader.RemoveFromInitialStep(pipeline, deselectedColumnIds);
        }
    }

    private static IReadOnlyList<IColumn> StagingSchemaColumns(IPipeline pipeline)
    {
        return pipeline.Loader.StagingSchema.Columns;
    }
}
