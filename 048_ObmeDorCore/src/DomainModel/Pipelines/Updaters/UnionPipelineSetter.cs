/*
 * Replaces the pipeline a union step draws from and rebuilds the step's column mappings.
 * Self-union is rejected, and all existing mappings are removed before the new reference is
 * stored. Union-pipeline columns are then mapped to input columns with the same display name,
 * ignoring case. Each input column still unmapped after that gets a host-side-only mapping.
 */
using System;
using System.Linq;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  public class UnionPipelineSetter
  {
    private readonly IRemoveUnionMappingUpdater removeUnionMappingUpdater;
    private readonly IAddUnionMappingUpdater addUnionMappingUpdater;
    private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;

    public UnionPipelineSetter(
      IRemoveUnionMappingUpdater removeUnionMappingUpdater,
      IAddUnionMappingUpdater addUnionMappingUpdater,
      IPipelineReferenceStateFactory pipelineReferenceStateFactory)
    {
      this.removeUnionMappingUpdater = removeUnionMappingUpdater;
      this.addUnionMappingUpdater = addUnionMappingUpdater;
      this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
    }

    public void SetUnionPipeline(IPipeline pipeline, Guid stepId, IPipelineReference unionPipeline)
    {
      // Only a direct self-reference is checked here: the two ids are compared.
      if (pipeline.Id == unionPipeline.Id) {
        throw new InvalidOperationException("Can't union to itself");
      }
      // The cast throws if the step with this id is not a union step.
      var step = (IUnionStep)pipeline[stepId];
      RemoveExistingMappings(pipeline, step);
      step.UnionSettings.SetUnionPipeline(pipelineReferenceStateFactory.CreateReferenceState(unionPipeline));

      var inputSchema = step.InputSchema;
      AddMappingsFromUnionPipeline(pipeline, step, inputSchema, unionPipeline.Resolve());
      AddMappingsFromPipeline(pipeline, step, inputSchema);
    }

    private void RemoveExistingMappings(IPipeline pipeline, IUnionStep step)
    {
      // ToList copies the mappings because removing them changes ColumnSettings during the loop.
      foreach (var mapping in step.UnionSettings.ColumnSettings.ToList()) {
        removeUnionMappingUpdater.RemoveUnionMapping(pipeline, step.Id, mapping);
      }
    }

    private void AddMappingsFromUnionPipeline(IPipeline pipeline, IUnionStep step,
      IPipelineTableSchema inputSchema, IPipeline unionPipeline)
    {
      foreach (var column in unionPipeline.Schema.Columns) {
        // Matching uses display names, ignoring case. A union column with no matching input column
        // gets no mapping.
        var matchingInputColumn = inputSchema.GetColumnByNameIgnoreCase(column.Name.Display);
        if (matchingInputColumn != null) {
          addUnionMappingUpdater.AddBothSideMapping(pipeline, step, matchingInputColumn.Id,
            column.Id);
        }
      }
    }

    private void AddMappingsFromPipeline(IPipeline pipeline, IUnionStep step, IPipelineTableSchema inputSchema)
    {
      foreach (var inputColumn in inputSchema.Columns) {
        // Input columns that already gained a mapping in the previous pass are skipped. Only the
        // rest get host-side-only mappings.
        if (step.UnionSettings.GetMatchingMappingsAgainstInColumn(inputColumn.Id).None()) {
          addUnionMappingUpdater.AddHostSideOnlyMapping(pipeline, step, inputColumn.Id);
        }
      }
    }
  }
}
