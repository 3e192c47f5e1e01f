/*
 * Keeps a pipeline's column selection in step with the timestamp column that its data source names
 * for incremental loading. Update stops early when the loader overrides the source's incremental
 * settings or when no column name is configured. Otherwise it looks the name up in the loader's
 * source schema and in the first step's input schema. A column that has left the source but is
 * still in the first step is removed through the remove-columns cascader. A column that is present
 * but unselected is added to the loader and cascaded. Every path returns a completed task, because
 * the work runs synchronously.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.IncrementalLoad;

public class DataSourceTimestampColumnSelector
{
    private readonly IAddColumnStepCascader addColumnStepCascader;
    private readonly IRemoveColumnsCascader pipelineRemoveColumnsUpdaterFactory;

    public DataSourceTimestampColumnSelector(IAddColumnStepCascader addColumnStepCascader,
        IRemoveColumnsCascader pipelineRemoveColumnsUpdaterFactory)
    {
        this.addColumnStepCascader = addColumnStepCascader;
        this.pipelineRemoveColumnsUpdaterFactory = pipelineRemoveColumnsUpdaterFactory;
    }

    public Task Update(IPipeline<IFromDataSourceTableLoader> pipeline)
    {
        if (pipeline.Loader.OverrideSourceIncrementalSettings) return Task.CompletedTask;

        var timestampColumnName = pipeline.Loader.DataSource.Resolve().IncrementalLoadSettings.ColumnName;

        if (timestampColumnName.IsNullOrEmpty()) return Task.CompletedTask;

        // First throws when the pipeline has no steps.
        var initialStep = pipeline.Steps.First();
        var timestampColumn = GetColumnByName(timestampColumnName, pipeline.Loader.SourceSchema);
        // The code treats a null result as meaning the first step's input has no column with this
        // id.
        var previouslySelectedTimestampColumn = initialStep.InputSchema[new ColumnId(timestampColumnName)];
        // Removal applies only when the column was carried forward earlier and is now missing from
        // the source schema.
        if (previouslySelectedTimestampColumn != null && timestampColumn == null)
        {
            pipelineRemoveColumnsUpdaterFactory.RemoveFromInitialStep(pipeline, new[] { previouslySelectedTimestampColumn.Id });
            return Task.CompletedTask;
        }

        if (timestampColumn == null) return Task.CompletedTask;

        // The IsSelected check stops the column from being added and cascaded a second time when
        // it is already selected.
        if (!IsSelected(pipeline.Loader, timestampColumn)) SelectAndCascade(pipeline, timestampColumn);

        return Task.CompletedTask;
    }

    private static IColumn GetColumnByName(string databaseName, IPipelineTableSchema schema) => schema.GetColumnByName(new DomainModel.DatabaseName(databaseName));

    private static bool IsSelected(IFromDataSourceTableLoader loader, IColumn timestampColumn) => loader.ColumnSelection.ColumnIds.Contains(timestampColumn.Id);

    private void SelectAndCascade(IPipeline<IFromDataSourceTableLoader> pipeline, IColumn column)
    {
        // The column is added to the loader selection first, so the cascade then pushes it through
        // every step.
        pipeline.Loader.ColumnSelection.AddColumn(column.Id);
        addColumnStepCascader.CascadeAddColumnForAllSteps(column.Id, pipeline);
    }
}
