/*
 * Upgrades a data source loader JSON object, with access to resource XML, for qualified class
 * names that CanUpgrade accepts.
 */
using GarmeFen.Core.Persistence;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R02
{
    public interface IFromV2017P2R01SFromDataSourceLoaderDataSourceSettingsUpgrader
    {
        void Upgrade(JsonObject json, IResourceXmlProvider resourceXmlProvider);
        bool CanUpgrade(string qualifiedClassName);
    }
}
