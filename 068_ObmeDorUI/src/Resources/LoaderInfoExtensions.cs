/*
 * Gives callers one exhaustive dispatch over the six concrete LoaderInfo kinds. The caller passes
 * one callback per kind and receives whatever the callback for the loader's runtime type returns.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Resources;

public static class LoaderInfoExtensions
{
    /// <summary>
    /// Exactly one callback is invoked, once, and only when the loader is one of the six listed
    /// types. The other five are never called.
    /// </summary>
    public static T Match<T>(this LoaderInfo loader,
        [InstantHandle] Func<FromDataSourceTableLoaderInfo, T> dataSourceTableLoader,
        [InstantHandle] Func<FromDataSourceQueryLoaderInfo, T> dataSourceQueryLoader,
        [InstantHandle] Func<FromDateSettingsLoaderInfo, T> dateSettingsLoader,
        [InstantHandle] Func<FromDataEntryLoaderInfo, T> dataEntryLoader,
        [InstantHandle] Func<FromPipelineLoaderInfo, T> pipelineLoader,
        [InstantHandle] Func<FromWarehouseQueryLoaderInfo, T> warehouseQueryLoader)
    {
        // None of the six matched types derives from another, so the order of these cases doesn't
        // change which callback runs.
        switch (loader)
        {
            case FromDataSourceTableLoaderInfo dataSourceTableLoaderInfo:
                return dataSourceTableLoader(dataSourceTableLoaderInfo);
            case FromDataSourceQueryLoaderInfo dataSourceQueryLoaderInfo:
                return dataSourceQueryLoader(dataSourceQueryLoaderInfo);
            case FromDateSettingsLoaderInfo dateSettingsLoaderInfo:
                return dateSettingsLoader(dateSettingsLoaderInfo);
            case FromDataEntryLoaderInfo dataEntryLoaderInfo:
                return dataEntryLoader(dataEntryLoaderInfo);
            case FromPipelineLoaderInfo pipelineLoaderInfo:
                return pipelineLoader(pipelineLoaderInfo);
            case FromWarehouseQueryLoaderInfo warehouseQueryLoaderInfo:
                return warehouseQueryLoader(warehouseQueryLoaderInfo);
            default:
                // A null loader matches no type pattern and lands here, as does any LoaderInfo
                // subtype without a case. A new kind therefore needs a case, a callback parameter
                // and an XmlInclude entry.
                throw new ArgumentOutOfRangeException(nameof(loader));
        }
    }
}
