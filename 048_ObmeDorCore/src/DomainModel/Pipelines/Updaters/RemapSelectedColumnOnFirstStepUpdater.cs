using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  public class RemapSelectedColumnOnFirstStepUpdater : IRemapSelectedColumnOnFirstStepUpdater
  {
    private readonly IMapColumnUpdater mapColumnUpdater;
    private readonly IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater;
    private readonly IRemoveColumnsCascader removeColumnsCascader;

    public RemapSelectedColumnOnFirstStepUpdater(IMapColumnUpdater mapColumnUpdater,
      IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater, IRemoveColumnsCascader removeColumnsCascader)
    {
      this.mapColumnUpdater = mapColumnUpdater;
      this.pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
      this.removeColumnsCascader = removeColumnsCascader;
    }

    public void RemapColumnsOnFirstStep(IPipeline pipeline, IEnumerable<IColumn> columns)
    {
      // A pipeline with no steps has no first step to remap into, so nothing changes.
      if (pipeline.Steps.None())
      {
        return;
      }

      // The mapping between initial mapping columns and table loader columns should always
      // be one to one. If there are multiple columns on an initial mapping with the same name,
      // we don't know which one you want to map, and it would be to easy to map the wrong one.
      // If there are paths to a column, we don't know which one you want to map, and it would
      // be to easy to map the 'wrong' one.
      ((IInitialStep)pipeline.Steps.First()).Switch(
        initialPassThroughStep =>
        {
          RemapColumns(pipeline, initialPassThroughStep, columns);
        },
        initialMappingStep =>
        {
          RemapColumns(pipeline, initialMappingStep, columns);
        });
    }

    /// <summary>
    /// Pairs each column with the first-step input column of the same display name when that input
    /// column's id is absent from staging. Columns with no same-name match are skipped.
    /// </summary>
    private void RemapColumns(IPipeline pipeline, IStep firstStep, IEnumerable<IColumn> columns)
    {
      IPipelineTableSchema stagingSchema = pipeline.Loader.StagingSchema;

      (ColumnId Id, IColumn Destination)[] columnDestinations = columns
        .Select(stagingColumn => (stagingColumn.Id, Destination: GetColumnWithSameNameInFirstStep(stagingColumn.Name.Display, firstStep)))
        .Where(pair => pair.Destination != null! && ColumnIsMissingFromStaging(pair.Destination, stagingSchema))
        .Select(pair => (pair.Id, pair.Destination))
        .ToArray();

      // The old ids are removed from the step before mapping, so the step never holds both the old
      // and the new column for the same source.
      if (columnDestinations.Any())
      {
        removeColumnsCascader.RemoveFromStep(pipeline, firstStep.Id,
          columnDestinations.Select(c => c.Id).ToArray());
      }

      // Maps each staging id onto the id of the same-name destination column.
      columnDestinations.ForEach(c => mapColumnUpdater.MapColumn(pipeline, firstStep.Id, c.Id, c.Destination.Id));

      // References are refreshed once, after every mapping, and only when something changed.
      if (columnDestinations.Any())
      {
        pipelineColumnReferencesUpdater.Update(pipeline);
      }
    }

    private static IColumn GetColumnWithSameNameInFirstStep(DisplayName name, IStep step)
    {
      return step.InputSchema.GetColumnByName(name);
    }

    private static bool ColumnIsMissingFromStaging(IColumn column, IPipelineTableSchema stagingSchema) =>
      stagingSchema[column.Id] == null!;
  }
}
