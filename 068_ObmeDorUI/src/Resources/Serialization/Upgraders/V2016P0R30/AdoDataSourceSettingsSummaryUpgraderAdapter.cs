/*
 * Replaces the free-text test-connection and refresh-schema trigger summaries of a serialized data
 * source with structured settings dictionaries, but only when the source's AssemblyQualifiedName
 * is one of the two names in DataSourceTypeNames. Each summary takes the same path: read the old
 * string, keep the text after the last ConnectionInfo header, pull labelled values out with a
 * regular expression, then write a $type-tagged JSON object under a new key. The old key is
 * removed whether or not a summary existed. Downgrade is not supported.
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
    public class AdoDataSourceSettingsSummaryUpgraderAdapter: IJObjectUpgrader
    {
        /// <summary>
        /// Also used by ResolveEmpty to spot a captured value that is really the next label.
        /// </summary>
        private IReadOnlyList<string> TestConnectionSettings => new[] 
        { 
            "ConnectionString",
            "UserName",
            "Password"
        };

        private IReadOnlyList<string> RefreshSchemaSettings => new[] 
        { 
            "ConnectionString"
        };

        /// <summary>
        /// Exact, case-sensitive comparison; a source of any other type leaves the JSON untouched.
        /// </summary>
        private IEnumerable<string> DataSourceTypeNames => new[]
        {
            "ObmeDor.DataSource.Ado.AdoDataSource, ObmeDor.DataSource.Ado",
            "ObmeDor.Source.Odbc.OdbcDataSource, ObmeDor.Source.Odbc"
        };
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

            if (!DataSourceTypeNames.Any(name => name == dataSourceType))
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
            // Null when the summary is absent, which tells the apply step to write nothing new but
            // still remove the old key.
            var summary = json.SafeValueAs<string>("LastTestConnectionTriggerSummary");

            return summary == null
                ? null
                : ParseSettings(GetConnectionInfoSummary(summary), TestConnectionSettings);
        }

        private IDictionary<string, object> ParseRefreshSourceSchemaSettingSummary(JsonObject json)
        {
            var refreshSchemaSettingSummary = json.SafeValueAs<string>("LastRefreshSourceSchemaTriggerSummary");

            return refreshSchemaSettingSummary == null
                ? null
                : ParseSettings(GetConnectionInfoSummary(refreshSchemaSettingSummary), RefreshSchemaSettings);
        }

        /// <summary>
        /// Taking the last piece of the split skips everything up to the last ConnectionInfo header
        /// line.
        /// </summary>
        private static string GetConnectionInfoSummary(string summary) =>
            summary.Split("ConnectionInfo\r\n").LastOrDefault() ?? summary;

        private static void ApplyRefreshSourceSchemaUpgrade(JsonObject json, IDictionary<string, object> settingsDictionary)
        {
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

        /// <summary>
        /// Splices the inner settings into a JSON template and parses the result back into a
        /// JsonObject.
        /// </summary>
        private static JsonObject SerializeSettings(IDictionary<string, object> settingSummary) =>
            $@"{{
	""$type"": ""ObmeDor.SerializationModel.SDataSourceSettingsDictionary, ObmeDor.SerializationModel"",
	""Settings"": {SerializeInnerSettings(settingSummary)}
}}".ParseJsonObject();

        /// <summary>
        /// Sorting by key makes the entry order independent of match order, e.g. ConnectionString,
        /// DataProviderId, Password, UserName.
        /// </summary>
        private static string SerializeInnerSettings(IDictionary<string, object> settingSummary)
            => settingSummary.OrderBy(kv => kv.Key).ToList().PelvazoToPersistedJson().ParseJsonObject().CloneAndClearIds().ToString();

        private IDictionary<string, object> ParseSettings(string summary, IReadOnlyList<string> settings)
        {
            var dataProviderIdMatch = DataProviderId(summary, settings).ToEnumerable();

            var otherSettingMatches = settings
                .Select(setting => MatchSetting(summary, setting, settings));

            // Unmatched labels are dropped rather than stored as null; DataProviderId is an
            // interpolated string and never null, so it is always kept, as "-" when neither part
            // is found.
            return dataProviderIdMatch
                .Concat(otherSettingMatches)
                .Where(match => match.Value != null)
                .ToDictionary();
        }

        /// <summary>
        /// Joins the two matched values with a hyphen, e.g. "A" and "B" give "A-B"; a missing part
        /// leaves its side empty.
        /// </summary>
        private KeyValuePair<string, object> DataProviderId(string summary, IReadOnlyList<string> settings)
            => new KeyValuePair<string, object>("DataProviderId", $"{SafeMatch(summary, "AssemblyName", settings)}-{SafeMatch(summary, "DbProviderFactoryTypeName", settings)}");

        private KeyValuePair<string, object> MatchSetting(string summary, string setting, IEnumerable<string> settings)
            => new KeyValuePair<string, object>(setting, SafeMatch(summary, setting, settings));

        private static string SafeMatch(string summary, string setting, IEnumerable<string> settings)
            => ResolveEmpty(GroupValue(MatchString(summary, setting)), settings);

        /// <summary>
        /// Because \s+ can cross a line break, an empty value captures the next line instead: for
        /// "UserName:\r\nPassword:\r\n" the UserName match is "Password:", a listed label plus
        /// colon, so it becomes "". Only labels in the given list are recognised this way; null
        /// passes through.
        /// </summary>
        private static string ResolveEmpty(string matched, IEnumerable<string> settings) => matched == null || !settings.Any(s => s + ":" == matched) ? matched : "";

        /// <summary>
        /// Takes the rest of the first matching line after label, colon and whitespace; the label
        /// is used unescaped.
        /// </summary>
        private static Match MatchString(string summary, string setting)
            => Regex.Match(summary, $"{setting}:\\s+([^\\n]+)");

        /// <summary>
        /// Trim removes the \r that [^\n]+ keeps from CRLF lines; no match gives null.
        /// </summary>
        private static string GroupValue(Match match) => match.Success ? match.Groups[1].Value.Trim() : null;
    }
}
