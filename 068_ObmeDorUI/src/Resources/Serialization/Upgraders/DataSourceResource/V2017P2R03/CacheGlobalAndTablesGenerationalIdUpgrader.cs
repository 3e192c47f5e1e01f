/*
 * Sets both generation ids of a serialized data source, GlobalGenerationId and TablesGenerationId,
 * to the object's own Id value on the way to V2017P2R03. Downgrade is not supported.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P2R03
{
    using System;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    public class CacheGlobalAndTablesGenerationalIdUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Indexer assignment writes the keys whether or not they exist, so any earlier
            // generation ids are overwritten. Both end up holding the same value as Id.
            json["GlobalGenerationId"] = json["Id"];
            json["TablesGenerationId"] = json["Id"];
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }

        public Version FromVersion => DataSourceResourceVersion.V2017P2R02;
        public Version ToVersion => DataSourceResourceVersion.V2017P2R03;
    }
}
