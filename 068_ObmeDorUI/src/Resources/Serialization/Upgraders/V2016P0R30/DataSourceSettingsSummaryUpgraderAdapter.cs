/*
 * Upgrades a serialized data source by turning its free-text test-connection and refresh-schema
 * trigger summaries into $type-tagged settings dictionaries, for the single source type named by
 * the injected definition, which also supplies the labels to look for. Upgrade checks the type;
 * then each summary is read, cut to the text after the last ConnectionInfo header, matched label
 * by label with a regular expression, and written under a new key while the old key is removed.
 * Unlike AdoDataSourceSettingsSummaryUpgraderAdapter, no DataProviderId entry is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{        
    public class DataSourceSettingsSummaryUpgraderAdapter: IJObjectUpgrader
    {
        /// <summary>
        /// Read on every Upgrade; its label sequences are enumerated several times per summary,
        /// once for matching and again inside ResolveEmpty for each label.
        /// </summary>
        private readonly IDataSourceSettingsSummaryDefinition dataSourceSettingsDefinition;

        public DataSourceSettingsSummaryUpgraderAdapter(IDataSourceSettingsSummaryDefinition dataSourceSettingsDefinition) {
            this.dataSourceSettingsDefinition = dataSourceSettingsDefinition;
        }

        public Version FromVersion => LegacyModellerVersion.V2016P0R29;
        public Version ToVersion => LegacyModellerVersion.V2016P0R30;

        public bool CanUpgrade(string qualifiedClassName) =>
            qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
            => throw new NotSupportedException();

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var dataSourceType = json
                .ValueAs<JsonObject>("TypeProperties")
                .ValueAs<string>("AssemblyQualifiedName");

            // Exact string comparison; a source of any other type is returned untouched.
            if (dataSourceType != dataSourceSettingsDefinition.DataSourceTypeName)
                return;

            UpgradeLastTestConnectionSummary(json);
            UpgradeLastRefreshSourceSchemaSummary(json);
        }

        private void UpgradeLastRefreshSourceSchemaSummary(JsonObject json)
        {
            var settingsDictionary = ParseRefreshSourceSchemaSettingSummary(json);
            ApplyRefreshSourceSchemaUpgrade(json, settingsDictionary);
        }

        private void UpgradeLastTestConnectionSummary(JsonObject json)
        {
            var settingsDictionary = ParseTestConnectionSettingSummary(json);
            ApplyTestConnectionUpgrade(json, settingsDictionary);
        }

        private IDictionary<string, object> ParseTestConnectionSettingSummary(JsonObject json)
        {
            // A null summary yields a null dictionary: no new key is written, but the old one is
            // still removed.
            var summary = json.SafeValueAs<string>("LastTestConnectionTriggerSummary");

            return summary == null
                ? null
                : ParseSettings(GetConnectionInfoSummary(summary), dataSourceSettingsDefinition.TestConnectionSettings());
        }

        private IDictionary<string, object> ParseRefreshSourceSchemaSettingSummary(JsonObject json)
        {
            var refreshSchemaSettingSummary = json.SafeValueAs<string>("LastRefreshSourceSchemaTriggerSummary");

            return refreshSchemaSettingSummary == null
                ? null
                : ParseSettings(GetConnectionInfoSummary(refreshSchemaSettingSummary), dataSourceSettingsDefinition.RefreshSchemaSettings());
        }

        /// <summary>
        /// Keeps only the text after the last ConnectionInfo header line.
        /// </summary>
        private static string GetConnectionInfoSummary(string summary) =>
            summary.Split("ConnectionInfo\r\n").LastOrDefault() ?? summary;

        private static void ApplyRefreshSourceSchemaUpgrade(JsonObject json, IDictionary<string, object> settingsDictionary)
        {
            // An empty dictionary, when no label matched, still writes a Settings object with no
            // entries.
            if (settingsDictionary != null)
            {
                json["LastRefreshSourceSchemaSettingSummary"] = SerializeSettings(settingsDictionary);
            }

            json.Remove("LastRefreshSourceSchemaTriggerSummary");
        }

        private static void ApplyTestConnectionUpgrade(JsonObject json, IDictionary<string, object> settingsDictionary)
        {
            if (settingsDictionary != null)
            {
                json["LastTestConnectionSettingSummary"] = SerializeSettings(settingsDictionary);
            }

            json.Remove("LastTestConnectionTriggerSummary");
        }

        private static JsonObject SerializeSettings(IDictionary<string, object> settingSummary) =>
            $@"{{
	""$type"": ""ObmeDor.SerializationModel.SDataSourceSettingsDictionary, ObmeDor.SerializationModel"",
	""Settings"": {SerializeInnerSettings(settingSummary)}
}}".ParseJsonObject();

        /// <summary>
        /// Key order makes the output stable, e.g. Database before Server whatever the definition's
        /// order.
        /// </summary>
        private static string SerializeInnerSettings(IDictionary<string, object> settingSummary)
            => settingSummary.OrderBy(kv => kv.Key).ToList().PelvazoToPersistedJson().ParseJsonObject().CloneAndClearIds().ToString();

        /// <summary>
        /// Labels whose pattern found nothing are left out instead of being stored as null.
        /// </summary>
        private IDictionary<string, object> ParseSettings(string summary, IEnumerable<string> settings) =>
            settings
                .Select(setting => MatchSetting(summary, setting, settings))
                .Where(match => match.Value != null)
                .ToDictionary();

        private KeyValuePair<string, object> MatchSetting(string summary, string setting, IEnumerable<string> settings) =>
                new KeyValuePair<string, object>(setting, SafeMatch(summary, setting, settings));

        private static string SafeMatch(string summary, string setting, IEnumerable<string> settings) =>
            ResolveEmpty(GroupValue(MatchString(summary, setting)), settings);

        /// <summary>
        /// A captured value equal to a listed label plus colon means the setting was blank and the
        /// regex ran on to the next line; e.g. "Server:\r\nDatabase:\r\n" captures "Database:" for
        /// Server, which is returned here as "".
        /// </summary>
        private static string ResolveEmpty(string matched, IEnumerable<string> settings) => 
            matched == null || !settings.Any(s => s + ":" == matched) ? matched : "";

        /// <summary>
        /// Matches the first occurrence of the unescaped label, a colon and whitespace, capturing
        /// up to the next newline.
        /// </summary>
        private static Match MatchString(string summary, string setting) =>
            Regex.Match(summary, $"{setting}:\\s+([^\\n]+)");

        /// <summary>
        /// Trim drops the \r left by CRLF line ends; a failed match gives null.
        /// </summary>
        private static string GroupValue(Match match) => 
            match.Success ? match.Groups[1].Value.Trim() : null;
    }
}
