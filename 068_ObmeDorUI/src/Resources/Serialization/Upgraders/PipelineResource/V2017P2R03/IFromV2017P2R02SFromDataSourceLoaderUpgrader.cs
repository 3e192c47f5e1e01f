/*
 * Upgrades a data source loader JSON object, given the data source type name.
 */
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R03
{
    public interface IFromV2017P2R02SFromDataSourceLoaderUpgrader
    {
        void Upgrade(JsonObject json, string dataSourceType);
    }
}
