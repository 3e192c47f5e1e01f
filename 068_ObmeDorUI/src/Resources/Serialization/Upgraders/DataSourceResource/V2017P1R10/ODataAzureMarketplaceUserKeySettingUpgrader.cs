/*
 * Adds a UserKey password setting to the settings array of an ODataAzureMarketplace data source
 * when moving from V2017P1R09 to V2017P1R10. CanUpgrade matches only that data source's
 * assembly-qualified type name.
 */
using System;
using System.Linq;
using ObmeDor.UI.Resources.TypeInfo;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R10
{
    public class ODataAzureMarketplaceUserKeySettingUpgrader : IDataSourceSettingsAndSummaryUpgrader
    {
        private const string EncryptedEmptyString = "q0PBhmt9vYJZQxyaQfkKDK67tPBHzeFw";

        public void Upgrade(JsonArray settings)
        {
            // A null array, or one that already has an entry with Key "UserKey", is returned
            // untouched, so running the upgrade twice adds no duplicate.
            if (settings == null || settings.Values<JsonObject>().Any(s => s.ValueAs<string>("Key") == "UserKey"))
            {
                return;
            }

            // The new entry is typed as a password setting and takes the fixed constant as its
            // Value.
            settings.Add(new JsonObject
            {
                {"$type", SerializationModel.SDataSourcePasswordSetting.ClassName},
                {"Key", "UserKey"},
                {"Value", EncryptedEmptyString}
            });
        }

        public bool CanUpgrade(string dataSourceQualifiedClassName)
        {
            return dataSourceQualifiedClassName ==
                   "ObmeDor.DataSource.ODataAzureMarketplace.ODataAzureMarketplaceDataSource, ObmeDor.DataSource.ODataAzureMarketplace";
        }

        public Version FromVersion { get { return DataSourceResourceVersion.V2017P1R09; } }
        public Version ToVersion { get { return DataSourceResourceVersion.V2017P1R10; } }
    }
}
