/*
 * Upgrades serialized SDataSource objects from V2016P0R15 to V2016P0R16 when they hold the OData
 * Azure Marketplace data source. The Properties list under TypeProperties is removed and rebuilt
 * as a Settings dictionary on the data source itself, and the assembly-qualified type name is
 * switched to the new assembly. Upgrade checks the type name first, and
 * UpgradeDataSourceProperties then reads the old entries through GetSettings and stores each one
 * with AddSetting. Finally, UpgradeDataSourceTypeName rewrites the name. Data sources of any other
 * type pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R16
{
    public class FromV2016P0R15ODataAzureMarketplaceDataSourceUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// This is an empty serialized `Dictionary&lt;string, object&gt;` shell. Each upgrade
        /// parses a fresh copy, so entries added for one data source never end up in another.
        /// </summary>
        private const string SettingsTemplate = "{\r\n\"$type\": \"System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib\",\r\n\"$values\": []\r\n}";
        
        private static string ExistingDataSourceTypeName
        {
            get { return "ObmeDor.DataSource.OData.ODataAzureMarketplaceDataSource, ObmeDor.DataSource.OData"; }
        }

        private static string UpdatedDataSourceTypeName
        {
            get { return "ObmeDor.DataSource.ODataAzureMarketplace.ODataAzureMarketplaceDataSource, ObmeDor.DataSource.ODataAzureMarketplace"; }
        }

        public Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R15; }
        }

        public Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R16; }
        }

        /// <summary>
        /// Only Url and UserKey are kept. Single throws if either key is absent or repeated, and
        /// UserKey's Value is an object whose EncryptedValue string is copied.
        /// </summary>
        private static IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties)
        {
            yield return new DataSourceSetting("Url", 
                                               typeProperties.Single(t => t.ValueAs<string>("Key") == "Url").SafeValueAs<string>("Value"));
            yield return new DataSourceSetting("UserKey", typeProperties.Single(t => t.ValueAs<string>("Key") == "UserKey")
                                                  .ValueAs<JsonObject>("Value").SafeValueAs<string>("EncryptedValue"));
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            // The type check runs before any edit, so a non-matching data source keeps its JSON
            // untouched.
            if (typeProperties.ValueAs<string>("AssemblyQualifiedName") != ExistingDataSourceTypeName)
            {
                return;
            }
            UpgradeDataSourceProperties(json);
            UpgradeDataSourceTypeName(json);
        }

        private static void UpgradeDataSourceTypeName(JsonObject json)
        {
            json.ValueAs<JsonObject>("TypeProperties")["AssemblyQualifiedName"] = UpdatedDataSourceTypeName;
        }

        private static void UpgradeDataSourceProperties(JsonObject json)
        {
            var typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            var existingProperties = typeProperties.ValueAs<JsonObject>("Properties");
            // Properties is detached here, but existingProperties still holds the object, so the
            // values array built below can still be read.
            typeProperties.Remove("Properties");
            var settings = GetSettings(existingProperties.ValueAs<JsonArray>("$values").
                                                   Values<JsonObject>().ToArray());
            // Settings is placed on the data source beside TypeProperties, not inside it, and
            // replaces any Settings already there.
            json["Settings"] = SettingsTemplate.ParseJsonObject();
            var settingsValues = json.ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");
            // GetSettings only runs at this point, as ForEach enumerates it, so a missing or
            // duplicated key throws here rather than at the call above.
            settings.ForEach(s => AddSetting(settingsValues, s));
        }

        private static void AddSetting(JsonArray settings, DataSourceSetting dataSourceSetting)
        {
            // A null value adds no entry. For example, if Url's Value comes back null, Settings
            // ends up holding only UserKey.
            if (dataSourceSetting.Value != null)
            {
                settings.Add(new JsonObject
                {
                    ["Key"] = dataSourceSetting.Key,
                    ["Value"] = dataSourceSetting.Value
                });
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Every serialized data source qualifies here, and Upgrade's type-name check then
            // narrows the work to the Azure Marketplace one.
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
