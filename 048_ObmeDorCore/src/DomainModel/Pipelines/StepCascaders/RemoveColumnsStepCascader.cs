/*
 * Removes columns from steps once they are no longer present in the schema flowing into them. The
 * walk covers the whole pipeline when no step id is given; otherwise the starting point comes from
 * StepIteratorFactory. Each step is checked against the schema of the step before it, as passed in
 * by StepCascader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using IStepIterator = ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators.IStepIterator;
using PipelineStepIterator = ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators.PipelineStepIterator;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders;

/// <summary>
/// Autofac keeps one shared instance for the container.
/// </summary>
[SingleInstance(As = new[] { typeof(IRemoveColumnsStepCascader) })]
public class RemoveColumnsStepCascader : IRemoveColumnsStepCascader
{
    private readonly IRemoveColumnsStepUpdater _removeColumnsStepUpdater;

    public RemoveColumnsStepCascader(
        IRemoveColumnsStepUpdater removeColumnsStepUpdater)
    {
        _removeColumnsStepUpdater = removeColumnsStepUpdater;
    }

    public void CascadeRemoveColumn(ColumnId columnId, Guid? previousStepId, IPipeline pipeline) =>
        CascadeRemoveColumns(new[] { columnId }, previousStepId, pipeline);

    // A null previousStepId walks every step from the staging schema; a value is resolved by
    // StepIteratorFactory.
    public void CascadeRemoveColumns(IReadOnlyList<ColumnId> columnIds, Guid? previousStepId, IPipeline pipeline)
    {
        IStepIterator stepIterator = !previousStepId.HasValue
            ? new PipelineStepIterator(pipeline)
            : new StepIteratorFactory(pipeline).CreateStepIterator(previousStepId.Value);

        new StepCascader(
                stepIterator,
                (step, schema) =>
                {
                    RemoveMissingColumns(columnIds, schema, step);
                })
            .Update();
    }

    private void RemoveMissingColumns(IEnumerable<ColumnId> columnIds, IPipelineTableSchema schema, IStep step)
    {
        // Keeps only the ids the incoming schema cannot resolve. With ids [X, Y] and a schema
        // holding Y but not X, only X is removed from this step.
        var columnsIdsToRemove = columnIds.Where(c => schema[c] == null).ToArray();

        // The step updater is skipped when every listed column is still present.
        if (columnsIdsToRemove.Any())
        {
            _removeColumnsStepUpdater.RemoveColumns(step, columnsIdsToRemove);
        }
    }
}
