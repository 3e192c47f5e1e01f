/*
 * Resets columns on a pipeline's first step, choosing the mechanism by the kind of initial step. A
 * pass-through step has its loader overrides removed, while a mapping step has its column mappings
 * reset. For pass-through steps, the pipeline is switched on its loader type, and only data-source
 * table, data-source query, date settings and data-entry loaders are handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  public class ResetColumnForInitialStepUpdater : IResetColumnForInitialStepUpdater
  {
    private readonly IResetColumnMappingUpdater resetColumnMappingUpdater;
    private readonly RemoveLoaderOverrideUpdater removeLoaderOverrideUpdater;

    public ResetColumnForInitialStepUpdater(IResetColumnMappingUpdater resetColumnMappingUpdater,
                                            RemoveLoaderOverrideUpdater removeLoaderOverrideUpdater)
    {
      this.resetColumnMappingUpdater = resetColumnMappingUpdater;
      this.removeLoaderOverrideUpdater = removeLoaderOverrideUpdater;
    }

    /// <summary>
    /// Precondition: the pipeline has at least one step and that step is an IInitialStep. First()
    /// throws on an empty step list, and the cast fails otherwise.
    /// </summary>
    public void RemoveLoaderOverrides(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds)
    {
      ((IInitialStep)pipeline.Steps.First()).Switch(
        initialPassThroughStep => { RemoveOverrides(pipeline, columnIds); },
        initialMappingStep =>
        {
          // The reset targets the mapping step by its id, and loader overrides are left untouched
          // on this path.
          resetColumnMappingUpdater.ResetMappings(pipeline, initialMappingStep.Id, columnIds);
        }
      );
    }

    /// <summary>
    /// Pipelines that load from another pipeline or from a warehouse query throw
    /// InvalidOperationException here.
    /// </summary>
    private void RemoveOverrides(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds) =>
      pipeline.Switch(
        (IPipeline<IFromDataSourceTableLoader> dataSourceTableLoader) =>
          removeLoaderOverrideUpdater.RemoveOverrides(dataSourceTableLoader, columnIds),
        (IPipeline<IFromDataSourceQueryLoader> dataSourceQueryLoader) =>
          removeLoaderOverrideUpdater.RemoveOverrides(dataSourceQueryLoader, columnIds),
        (IPipeline<IFromDateSettingsLoader> dateSettingsLoader) =>
          removeLoaderOverrideUpdater.RemoveOverrides(dateSettingsLoader, columnIds),
        (IPipeline<IFromDataEntryLoader> dataEntryLoader) =>
          removeLoaderOverrideUpdater.RemoveOverrides(dataEntryLoader, columnIds),
        (IPipeline<IFromPipelineLoader> pipelineLoader) =>
          throw new InvalidOperationException("Unexpected loader type"),
        (IPipeline<IFromWarehouseQueryLoader> warehouseQueryLoader) =>
          throw new InvalidOperationException("Unexpected loader type"));
  }
}
