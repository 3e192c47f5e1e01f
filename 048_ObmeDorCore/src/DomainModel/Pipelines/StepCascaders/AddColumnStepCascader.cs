/*
 * Carries added columns through a pipeline's steps, either after a given step or across every
 * step. It follows the same walk as the add-and-update cascader but only calls AddColumn, leaving
 * input schemas alone. Once the walk ends, pipeline-wide column references and translations are
 * refreshed a single time.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders;

public class AddColumnStepCascader : IAddColumnStepCascader
{
    private readonly IPipelineColumnReferencesUpdater _pipelineColumnReferencesUpdater;
    private readonly IColumnTranslationsUpdater _columnTranslationsUpdater;
    private readonly AddColumnStepUpdater _addColumnStepUpdater;

    public AddColumnStepCascader(
        IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
        IColumnTranslationsUpdater columnTranslationsUpdater,
        AddColumnStepUpdater addColumnStepUpdater)
    {
        _pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
        _columnTranslationsUpdater = columnTranslationsUpdater;
        _addColumnStepUpdater = addColumnStepUpdater;
    }

    /// <summary>
    /// Single-column form; it builds a one-element array and delegates to the list overload.
    /// </summary>
    public void CascadeAddColumnAfterStep(ColumnId columnId, IStep step, IPipeline pipeline) =>
        CascadeAddColumnsAfterStep(new[] { columnId }, step, pipeline);

    /// <summary>
    /// Starts with the step after the given one, seeded with the given step's schema.
    /// </summary>
    public void CascadeAddColumnsAfterStep(
        IReadOnlyList<ColumnId> columnIds, IStep step, IPipeline pipeline) =>
        CascadeAddColumns(columnIds,
            new StepsAfterStepIterator(pipeline, step), pipeline);

    /// <summary>
    /// Single-column form of the all-steps overload.
    /// </summary>
    public void CascadeAddColumnForAllSteps(
        ColumnId columnId, IPipeline pipeline) =>
        CascadeAddColumnsForAllSteps(new[] { columnId }, pipeline);

    /// <summary>
    /// Starts with the first pipeline step, seeded with the loader's staging schema.
    /// </summary>
    public void CascadeAddColumnsForAllSteps(
        IReadOnlyList<ColumnId> columnIds, IPipeline pipeline) =>
        CascadeAddColumns(columnIds,
            new PipelineStepIterator(pipeline), pipeline);

    private void CascadeAddColumns(
        IReadOnlyList<ColumnId> columnIds,
        IStepIterator stepIterator,
        IPipeline pipeline)
    {
        new StepCascader(
                stepIterator,
                (step, schema) =>
                {
                    // Each visited step receives every column in list order, together with the
                    // schema produced by the step before it.
                    foreach (var columnId in columnIds)
                    {
                        _addColumnStepUpdater.AddColumn(
                            pipeline,
                            step,
                            schema,
                            columnId);
                    }
                }
            ).Update();

        // Runs after all steps have been updated, so the references and translations reflect the
        // finished cascade.
        _pipelineColumnReferencesUpdater.Update(pipeline);
        _columnTranslationsUpdater.Update(pipeline);
    }
}
