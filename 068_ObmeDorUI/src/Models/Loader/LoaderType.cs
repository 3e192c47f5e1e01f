/*
 * Loader kinds: from a data source table or query, date settings, pipeline, warehouse query, or
 * data entry.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Loader
{
    [JavaScriptEnum("ObmeDor.UI")]
    public enum LoaderType
    {
        FromDataSourceTableLoader,
        FromDataSourceQueryLoader,
        FromDateSettingsLoader,
        FromPipelineLoader,
        FromWarehouseQueryLoader,
        FromDataEntryLoader
    }
}
