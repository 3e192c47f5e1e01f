/*
 * Refreshes the input schema of each step for a set of columns, across the whole pipeline or after
 * a given step. The walk's starting point comes from StepIteratorFactory. Each step is updated
 * against the schema of the step before it. All methods are static or stateless, so one shared
 * instance is registered.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders;

[SingleInstance(As = new[] { typeof(IChangeColumnStepCascader) })]
public class ChangeColumnStepCascader : IChangeColumnStepCascader
{
    public void CascadeColumnChangesInPipeline(IPipeline pipeline, ColumnId columnId) =>
        CascadeColumnChangesInPipeline(pipeline, new[] { columnId });

    // Passes Guid.Empty in place of a step id; StepIteratorFactory decides which steps that
    // visits.
    public void CascadeColumnChangesInPipeline(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds) =>
        CascadeChanges(pipeline, Guid.Empty, columnIds);

    public void CascadeColumnChangesAfterStep(IPipeline pipeline, Guid previousStepId, ColumnId columnId) =>
        CascadeColumnChangesAfterStep(pipeline, previousStepId, new[] { columnId });

    public void CascadeColumnChangesAfterStep(IPipeline pipeline, Guid previousStepId, IReadOnlyList<ColumnId> columnIds) 
        => CascadeChanges(pipeline, previousStepId, columnIds);

    private static void CascadeChanges(IPipeline pipeline, Guid previousStepId,
        IReadOnlyList<ColumnId> columnIds)
    {
        // The factory chooses the steps and the seed schema from previousStepId.
        var stepIterator = new StepIteratorFactory(pipeline).CreateStepIterator(previousStepId);

        new StepCascader(
            stepIterator,
            (step, previousStepSchema) =>
            {
                UpdateInputSchemas(columnIds, previousStepSchema, step);
            }).Update();
    }

    private static void UpdateInputSchemas(IEnumerable<ColumnId> columnIds, IPipelineTableSchema previousStepSchema, IStep step)
    {
        // A fresh updater is made with its parameterless constructor on each step visit rather
        // than injected.
        var updater = new UpdateInputSchemaStepUpdater();

        // Columns are refreshed one at a time in list order against the same previous-step schema.
        foreach (var columnId in columnIds)
        {
            updater.Update(step, previousStepSchema, columnId);
        }
    }
}
