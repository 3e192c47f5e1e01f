/*
 * Carries newly added columns through a pipeline's steps. For each visited step it adds every
 * listed column and then refreshes that step's input schema for the same column, using the schema
 * of the step before it. A StepCascader does the walk. It covers either the steps after a given
 * step, or every step starting from the loader's staging schema. After the walk, pipeline-wide
 * column references and column translations are refreshed once, so they see every step in its
 * final state.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders;

/// <summary>
/// Autofac resolves a new instance for each dependency, exposed only through
/// IAddAndUpdateColumnsStepCascader.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IAddAndUpdateColumnsStepCascader) })]
public class AddAndUpdateColumnsStepCascader : IAddAndUpdateColumnsStepCascader
{
    private readonly IPipelineColumnReferencesUpdater _pipelineColumnReferencesUpdater;
    private readonly IColumnTranslationsUpdater _columnTranslationsUpdater;
    private readonly AddColumnStepUpdater _addColumnStepUpdater;
    private readonly UpdateInputSchemaStepUpdater _updateInputSchemaStepUpdater;

    public AddAndUpdateColumnsStepCascader(
        IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
        IColumnTranslationsUpdater columnTranslationsUpdater,
        AddColumnStepUpdater addColumnStepUpdater,
        UpdateInputSchemaStepUpdater updateInputSchemaStepUpdater)
    {
        _pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
        _columnTranslationsUpdater = columnTranslationsUpdater;
        _addColumnStepUpdater = addColumnStepUpdater;
        _updateInputSchemaStepUpdater = updateInputSchemaStepUpdater;
    }

    // Wraps the single id in a one-element collection and takes the same path as the list
    // overload.
    public void CascadeAddAndUpdateColumn(ColumnId columnId, IStep step, IPipeline pipeline) =>
        CascadeAddAndUpdateColumns([columnId], step, pipeline);

    // The given step itself is not updated; the first visited step is the one after it, and its
    // previous schema is the given step's own output schema.
    public void CascadeAddAndUpdateColumns(
        IReadOnlyList<ColumnId> columnIds,
        IStep step,
        IPipeline pipeline) =>
        CascadeAddAndUpdateColumns(columnIds, pipeline,
            new StepsAfterStepIterator(pipeline, step));

    // Visits every step; the first step is handed the loader's staging schema as its previous
    // schema.
    public void CascadeAddAndUpdateColumnsForAllSteps(
        IReadOnlyList<ColumnId> columnIds,
        IPipeline pipeline) =>
        CascadeAddAndUpdateColumns(columnIds, pipeline,
            new PipelineStepIterator(pipeline));
    
    private void CascadeAddAndUpdateColumns(
        IReadOnlyList<ColumnId> columnIds,
        IPipeline pipeline,
        IStepIterator iterator)
    {
        new StepCascader(
                iterator,
                (step, schema) =>
                {
                    // For each step the columns are handled in list order, and for each column
                    // AddColumn runs before the input-schema update.
                    foreach (var columnId in columnIds)
                    {
                        _addColumnStepUpdater.AddColumn(
                            pipeline,
                            step,
                            schema,
                            columnId);

                        _updateInputSchemaStepUpdater.Update(
                            step,
                            schema,
                            columnId);
                    }
                })
            .Update();

        // These run once, after the cascade has finished, in this order: references first, then
        // translations.
        _pipelineColumnReferencesUpdater.Update(pipeline);
        _columnTranslationsUpdater.Update(pipeline);
    }
}
