/*
 * Rebuilds every settings collection of an SDataSource during the V2017P1R07 to V2017P1R08 step.
 * Upgrade reads the type name under "TypeProperties", loads that data source's metadata, and
 * flattens the grouped settings plus any advanced settings into one list. UpdateAllSettings then
 * rewrites the main "Settings" through UpdateSettings. When present, it also rewrites the settings
 * inside the last test-connection summary and the last refresh-source-schema summary.
 * UpdateSettings keeps only the settings whose key appears in the metadata and converts each one
 * with DataSourceSettingJsonValueUpgrader.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08
{
    public class DataSourceSettingsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// This encrypter is handed to each DataSourceSettingJsonValueUpgrader, where only plain
        /// string settings are encrypted with it.
        /// </summary>
        private IDataSourceSettingsUpgraderStringEncrypter _stringEncrypter;

        public DataSourceSettingsUpgrader(IDataSourceSettingsUpgraderStringEncrypter dataSourceSettingsUpgraderStringEncrypter)
        {
            _stringEncrypter = dataSourceSettingsUpgraderStringEncrypter;
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var typeProperties = json["TypeProperties"] as JsonObject;
            var typePropertiesClassName = typeProperties?["AssemblyQualifiedName"] as string;
            // A data source without TypeProperties or without a string type name is left
            // unchanged, and no metadata is looked up.
            if (typePropertiesClassName == null) return;

            var dataSourceMetadataProvider = new DataSourceMetadataProvider();
            var metadataModel = dataSourceMetadataProvider.GetMetadata(typePropertiesClassName);
            var settings = metadataModel.SettingGroups.SelectMany(g => g.Settings);
            // Null AdvancedSettings count as empty. ToList materialises the metadata once, so that
            // UpdateSettings can call Exists and Single on it.
            var allSettings = settings.Concat(metadataModel.AdvancedSettings ?? Enumerable.Empty<UDataSourceSettingMetadata>()).ToList();

            UpdateAllSettings(json, allSettings);
        }

        private void UpdateAllSettings(JsonObject json, List<UDataSourceSettingMetadata> allSettings)
        {
            // The main settings must exist and hold "$values", otherwise UpdateSettings throws
            // ArgumentException. Both summaries are optional and are skipped when absent.
            json["Settings"] = UpdateSettings(json["Settings"] as JsonObject, allSettings);

            var lastTestConnectionSummary = json["LastTestConnectionSettingSummary"] as JsonObject;
            if (lastTestConnectionSummary != null) lastTestConnectionSummary["Settings"] = UpdateSettings(lastTestConnectionSummary["Settings"] as JsonObject, allSettings);

            var refreshSourceSchemaSummary = json["LastRefreshSourceSchemaSettingSummary"] as JsonObject;
            if (refreshSourceSchemaSummary != null) refreshSourceSchemaSummary["Settings"] = UpdateSettings(refreshSourceSchemaSummary["Settings"] as JsonObject, allSettings);
        }

        private JsonObject UpdateSettings(JsonObject settingsJsonObject, List<UDataSourceSettingMetadata> allSettings)
        {
            var jsonSettings = settingsJsonObject?["$values"] as JsonArray ?? throw new ArgumentException();

            var dsSettingUpgrader = new DataSourceSettingJsonValueUpgrader(_stringEncrypter);

            // With stored keys A, B and C and metadata only for A and C, the result holds the
            // converted A and C in stored order, and B is dropped. Single throws if the metadata
            // has two settings with the same key.
            return new JsonObject
                {
                    ["$type"] = "ObmeDor.SerializationModel.SDataSourceSettingCollection, ObmeDor.SerializationModel",
                    ["Settings"] = new JsonObject
                    {
                        ["$type"] =
                            "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.ISDataSourceSetting, ObmeDor.SerializationModel]], mscorlib",
                        ["$values"] = new JsonArray(
                            jsonSettings.Cast<JsonObject>()
                                .Where(s => allSettings.Exists(sm => sm.Key == s["Key"] as string))
                                .Select(s => dsSettingUpgrader.Upgrade(s, allSettings.Single(sm => sm.Key == s["Key"] as string)))
                        )
                    }
                };
        }

        public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public Version FromVersion => DataSourceResourceVersion.V2017P1R07;

        public Version ToVersion => DataSourceResourceVersion.V2017P1R08;
    }
}
