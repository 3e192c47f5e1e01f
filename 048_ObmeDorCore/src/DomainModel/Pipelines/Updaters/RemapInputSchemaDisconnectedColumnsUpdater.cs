/*
 * Repairs the first step of a pipeline whose input schema holds columns that the loader's staging
 * schema no longer contains. For each such disconnected column it looks in the staging schema for
 * a column with the same display name that the step does not already have. When one is found, it
 * deletes that column from the step, changes the disconnected column's id to the matched id,
 * cascades the id change through the pipeline and clears the step's data info for that id.
 * Disconnected columns with no usable name match are left unchanged.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

[SingleInstance(As = [typeof(IRemapInputSchemaDisconnectedColumnsUpdater)])]
public class RemapInputSchemaDisconnectedColumnsUpdater : IRemapInputSchemaDisconnectedColumnsUpdater
{
    private readonly IChangeColumnIdUpdater changeColumnIdUpdater;
    private readonly IRemoveColumnsStepUpdater removeColumnsStepUpdater;
    private readonly IChangeColumnStepCascader changeColumnStepCascader;

    public RemapInputSchemaDisconnectedColumnsUpdater(
        IChangeColumnIdUpdater changeColumnIdUpdater,
        IRemoveColumnsStepUpdater removeColumnsStepUpdater,
        IChangeColumnStepCascader changeColumnStepCascader)
    {
        this.changeColumnIdUpdater = changeColumnIdUpdater;
        this.removeColumnsStepUpdater = removeColumnsStepUpdater;
        this.changeColumnStepCascader = changeColumnStepCascader;
    }

    public void RemapDisconnectedColumns(IPipeline pipeline)
    {
        // First throws when the pipeline has no steps, so callers must pass a pipeline with at
        // least one step.
        var initialStep = pipeline.Steps.First();
        // A column counts as disconnected when the staging schema's id indexer returns null for
        // it. The query is deferred, so it is evaluated while the loop runs.
        var disconnectedColumns = initialStep
            .InputSchema
            .Columns
            .Where(c => pipeline.Loader.StagingSchema[c.Id] == null);

        foreach (var disconnectedColumn in disconnectedColumns)
        {
            var matchingColumnAddedFromSourcePipeline = GetMatchingColumnAddedFromSourcePipeline(pipeline, initialStep, disconnectedColumn);

            if (matchingColumnAddedFromSourcePipeline != null)
            {
                RemapColumn(pipeline, initialStep, matchingColumnAddedFromSourcePipeline.Id, disconnectedColumn.Id);
            }
        }
    }

    private void RemapColumn(IPipeline pipeline, IStep initialStep, ColumnId matchingColumnIdFromLoaderSchema, ColumnId disconnectedColumnId)
    {
        // Removing the matching column first frees its id for the disconnected column to take, so
        // the step does not end up with two columns under one id.
        DeleteColumn(initialStep, matchingColumnIdFromLoaderSchema);
        changeColumnIdUpdater.ChangeIdFromStep(pipeline, initialStep, disconnectedColumnId, matchingColumnIdFromLoaderSchema);
        changeColumnStepCascader.CascadeColumnChangesInPipeline(pipeline, matchingColumnIdFromLoaderSchema);

        // Any data info stored under the reused id is cleared after the remap.
        initialStep.DataInfo[matchingColumnIdFromLoaderSchema] = null;
    }

    private void DeleteColumn(IStep initialStep, ColumnId columnId)
    {
        removeColumnsStepUpdater.RemoveColumns(initialStep, [columnId]);
    }

    private static IColumn? GetMatchingColumnAddedFromSourcePipeline(IPipeline pipeline, IStep initialStep, IColumn disconnectedColumn)
    {
        var matchingColumnAddedFromSourcePipeline = pipeline.Loader.StagingSchema.GetColumnByName(disconnectedColumn.Name.Display);

        // No match is returned when no staging column has the display name, or when the step's
        // input schema already holds the match's id. Example: input column "Region" with id 7 is
        // disconnected and staging has "Region" with id 12; if the step lacks id 12, column 7 is
        // remapped to 12.
        if (matchingColumnAddedFromSourcePipeline == null || initialStep.InputSchema[matchingColumnAddedFromSourcePipeline.Id] != null)
        {
            return null;
        }

        return matchingColumnAddedFromSourcePipeline;
    }
}
