using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using Pelvazo.Collections;
using ObmeDor.UI.Resources.TypeInfo;
using System.Linq;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R06
{
    /// <summary>
    /// Handles new data source settings being added.
    /// To make older data sources compatible with the new code, the new settings are added
    /// to the settings summary object.
    /// </summary>
    /// <remarks>
    /// When adding a new setting, add here:
    /// - FromVersion for the previous data source resource version before the setting was added
    /// - ToVersion for the new data source resource version that adds the setting
    /// </remarks>
    public class FromV2016P1R05SettingsSummaryUpgrader : IJObjectUpgrader
    {
        /// <summary>
        /// Upgrades from this version to ToVersion; the pair has to match the data source resource
        /// version that introduced the new settings.
        /// </summary>
        public Version FromVersion => DataSourceResourceVersion.V2016P1R05;
        public Version ToVersion => DataSourceResourceVersion.V2016P1R06;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Settings is required here; the two summaries below are optional and are skipped when
            // they are absent.
            var settings = json.ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");

            // Both summaries are topped up from the same current settings list, so each ends up
            // holding every current key.
            UpgradeSummary(settings, json.SafeValueAs<JsonObject>("LastRefreshSourceSchemaSettingSummary"));
            UpgradeSummary(settings, json.SafeValueAs<JsonObject>("LastTestConnectionSettingSummary"));
        }

        private static void UpgradeSummary(JsonArray settings, JsonObject? summary)
        {
            if (summary == null)
                return;

            var summaryValues = summary.ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");

            // Settings already in the summary keep their recorded values; only keys the summary
            // lacks are added.
            settings.Values<JsonObject>().ForEach(s => UpgradeSetting(s, summaryValues));
        }

        private static void UpgradeSetting(JsonObject setting, JsonArray summaryValues)
        {
            var key = setting["Key"].ToString();
            // The match is on Key alone, so a setting that is already present is never duplicated
            // or overwritten.
            if (summaryValues.Values<JsonObject>().FirstOrDefault(s => s["Key"].ToString() == key) != null)
                return;

            // The setting is added as a copy with its ids cleared rather than as the same object,
            // which already sits in the main settings array.
            summaryValues.Add(setting.CloneAndClearIds());
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
