/*
 * Brings the first step's input schema into line with the loader's staging schema, then cascades
 * column changes through the pipeline. UpdateSchema does nothing when the pipeline has no steps.
 * Otherwise it works in a fixed order. First it drops unmapped columns that the loader no longer
 * provides. Next it lets the injected remap updater handle disconnected columns. Then it adds
 * staging columns missing from the input schema as unmapped. Finally it passes every staging
 * column id to the step cascader, so later steps see the rebuilt first-step schema.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  [SingleInstance(As = new[] { typeof(ISetSourcePipelineSchemaUpdater) })]
  public class SetSourcePipelineSchemaUpdater : ISetSourcePipelineSchemaUpdater
  {
    private readonly IRemapInputSchemaDisconnectedColumnsUpdater remapInputSchemaDisconnectedColumnsUpdater;
    private readonly IChangeColumnStepCascader changeColumnStepCascader;

    public SetSourcePipelineSchemaUpdater(
      IRemapInputSchemaDisconnectedColumnsUpdater remapInputSchemaDisconnectedColumnsUpdater,
      IChangeColumnStepCascader changeColumnStepCascader)
    {
      this.remapInputSchemaDisconnectedColumnsUpdater = remapInputSchemaDisconnectedColumnsUpdater;
      this.changeColumnStepCascader = changeColumnStepCascader;
    }

    public void UpdateSchema(IPipeline pipeline)
    {
      pipeline.Steps.FirstOrNone().Do(initialStep => {
        UpdateInitialStepInputSchema(pipeline, initialStep);
        CascadeColumnChanges(pipeline);
      });
    }

    private void UpdateInitialStepInputSchema(IPipeline pipeline, IStep initialStep)
    {
      RemoveMissingUnmappedColumns(pipeline, initialStep);
      remapInputSchemaDisconnectedColumnsUpdater.RemapDisconnectedColumns(pipeline);
      AddNewColumnsToSchemaUnmapped(pipeline, initialStep);
    }

    private static void RemoveMissingUnmappedColumns(IPipeline pipeline, IStep initialStep)
    {
      var loaderSchema = pipeline.Loader.StagingSchema;
      // Only columns that are both absent from the staging schema and already unmapped are picked.
      // For example, with input {A, B, C}, staging {A} and unmapped {B}, only B is removed; C
      // stays for the remap updater. Intersect also removes duplicate ids.
      var initiallyUnmappedMissingColumnNames = initialStep.InputSchema.Columns
        .Where(x => loaderSchema[x.Id] == null).Select(c => c.Id)
        .Intersect(initialStep.UnmapTransformSettings.UnmappedColumnIds).ToArray();
      if (initiallyUnmappedMissingColumnNames.Any()) {
        // The removal is skipped when nothing matched, so an unchanged schema is not rewritten.
        initialStep.UpdateInputSchema(schema => initiallyUnmappedMissingColumnNames.ForEach(schema.Remove));
        // Removing the ids from the unmap settings too keeps those settings from naming columns
        // the schema no longer has.
        initialStep.UnmapTransformSettings.RemoveUnmappedColumns(initiallyUnmappedMissingColumnNames);
      }
    }

    private static void AddNewColumnsToSchemaUnmapped(IPipeline pipeline, IStep initialStep)
    {
      // New columns are found by id, after the removal and remap have run. Any staging column
      // whose id the first step's input schema lacks counts as new.
      var newColumns = pipeline.Loader.StagingSchema.Columns.Where(c => initialStep.InputSchema[c.Id] == null).ToArray();
      if (newColumns.Any()) {
        initialStep.UpdateInputSchema(schema => schema.AddColumns(newColumns));
        // New columns enter unmapped: each id is added to the step's unmapped-column list.
        new UnmapColumnsUpdater().UnmapColumns(initialStep, newColumns.Select(c => c.Id).ToArray());
      }
    }

    private void CascadeColumnChanges(IPipeline pipeline)
    {
      // All staging column ids are cascaded, not just the ones added or removed above.
      changeColumnStepCascader.CascadeColumnChangesInPipeline(pipeline,
        pipeline.Loader.StagingSchema.Columns.Select(c => c.Id).ToArray());
    }
  }
}
