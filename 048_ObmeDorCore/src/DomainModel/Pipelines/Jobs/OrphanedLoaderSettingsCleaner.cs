/*
 * Removes column settings that refer to columns no longer present in a loader's schema. Switch
 * picks a handler by loader kind. Loaders with a column selection drop selected ids missing from
 * the source schema. Loaders with override settings clear overrides whose column is missing from
 * the staging schema. Warehouse-query loaders are left unchanged.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

internal class OrphanedLoaderSettingsCleaner : IOrphanedLoaderSettingsCleaner
{
    public void RemoveOrphanedSettings(ILoader loader)
    {
        // The five Visit method groups bind to the first five loader kinds by overload resolution;
        // the last handler is empty.
        loader.Switch(
            Visit,
            Visit,
            Visit,
            Visit,
            Visit,
            fromWarehouseQueryLoader =>
            {
            });
    }

    /// <summary>
    /// A table loader has both a column selection and overrides, so it is cleaned against both
    /// schemas.
    /// </summary>
    private static void Visit(IFromDataSourceTableLoader loader)
    {
        RemoveOrphanedColumnFromSelection(loader);

        RemoveOrphanedColumnFromOverrides(loader.OverrideSettings, loader.StagingSchema);
    }

    private static void Visit(IFromDataSourceQueryLoader loader)
    {
        RemoveOrphanedColumnFromOverrides(loader.OverrideSettings, loader.StagingSchema);
    }

    private static void Visit(IFromDateSettingsLoader loader)
    {
        RemoveOrphanedColumnFromOverrides(loader.OverrideSettings, loader.StagingSchema);
    }

    private static void Visit(IFromDataEntryLoader loader)
    {
        RemoveOrphanedColumnFromOverrides(loader.OverrideSettings, loader.StagingSchema);
    }

    /// <summary>
    /// A pipeline loader has a selection but no override settings, so only the selection is
    /// checked.
    /// </summary>
    private static void Visit(IFromPipelineLoader loader)
    {
        RemoveOrphanedColumnFromSelection(loader);
    }

    private static void RemoveOrphanedColumnFromSelection(ILoaderWithColumnSelection loader)
    {
        // ToList snapshots the orphaned ids before RemoveColumn runs, so the selection is not
        // changed while it is being enumerated; for example, ids A and B with only A in the source
        // schema remove B.
        loader.ColumnSelection.ColumnIds
           .Where(c => loader.SourceSchema[c] == null)
           .ToList()
           .ForEach(loader.ColumnSelection.RemoveColumn);
    }

    private static void RemoveOrphanedColumnFromOverrides(FromSourceLoaderOverrideSettings loaderOverrideSettings, IPipelineTableSchema stagingSchema)
    {
        // Override keys are raw values wrapped in ColumnId for the lookup; setting a null override
        // removes that entry, again after ToList has snapshotted the keys.
        loaderOverrideSettings.Options.Keys.Where(c => stagingSchema[new ColumnId(c)] == null)
           .ToList()
           .ForEach(c => loaderOverrideSettings.SetOverride(new ColumnId(c), (LoaderColumnUpdateOptions?)null));
    }
}
