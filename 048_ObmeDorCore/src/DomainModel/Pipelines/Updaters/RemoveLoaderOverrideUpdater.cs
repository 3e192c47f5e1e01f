/*
 * Clears loader overrides for the given columns, then has the column name updater refresh those
 * columns' names across the pipeline.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  public class RemoveLoaderOverrideUpdater
  {
    private readonly IChangeColumnNameUpdater changeColumnNameUpdater;

    public RemoveLoaderOverrideUpdater(IChangeColumnNameUpdater changeColumnNameUpdater)
    {
      this.changeColumnNameUpdater = changeColumnNameUpdater;
    }

    /// <summary>
    /// TLoader must both be a loader and manage overrides. Overrides are cleared before names are
    /// updated, so the name update sees the cleared state.
    /// </summary>
    public void RemoveOverrides<TLoader>(IPipeline<TLoader> pipeline, IReadOnlyList<ColumnId> columnIds)
      where TLoader : ILoader, IOverridesManager
    {
      columnIds.ForEach(c => pipeline.Loader.SetOverride(c, null));
      changeColumnNameUpdater.UpdateColumnNamesInPipeline(pipeline, columnIds);
    }
  }
}
