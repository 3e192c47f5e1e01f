/*
 * Rewrites column ids in every step that follows a given step. Each old/new pair is handed to a
 * step updater in list order. The previous-step schema that StepCascader supplies is ignored. No
 * pipeline-wide reference or translation refresh happens here.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders;

/// <summary>
/// Autofac keeps one shared instance for the container.
/// </summary>
[SingleInstance(As = new[] { typeof(IChangeColumnIdStepCascader) })]
public class ChangeColumnIdStepCascader : IChangeColumnIdStepCascader
{
    private readonly global::ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters.ChangeColumnIdStepUpdater _changeColumnIdStepUpdater;

    public ChangeColumnIdStepCascader(
        global::ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters.ChangeColumnIdStepUpdater changeColumnIdStepUpdater)
    {
        _changeColumnIdStepUpdater = changeColumnIdStepUpdater;
    }

    public void CascadeChangeColumnId(
        IPipeline pipeline,
        IStep step,
        IReadOnlyList<(ColumnId OldColumnId, ColumnId NewColumnId)> columnMappings)
    {
        // The given step is excluded; only the steps after it are rewritten.
        var stepIterator = new StepsAfterStepIterator(pipeline, step);
        CascadeChangeColumnId(stepIterator, columnMappings);
    }

    private void CascadeChangeColumnId(
        IStepIterator stepIterator,
        IReadOnlyList<(ColumnId PreviousId, ColumnId NewId)> columnMappings)
    {
        new StepCascader(
            stepIterator,
            (step, previousStepSchema) =>
            {
                // All mappings are applied to one step before the cascade moves to the next step.
                foreach (var mapping in columnMappings)
                {
                    _changeColumnIdStepUpdater.Update(
                        step,
                        mapping);
                }
            })
            .Update();
    }
}
