/*
 * Upgrades serialized data-source JSON from version V2016P0R29 to V2016P0R30 for one data source
 * type. It replaces the free-text LastTestConnectionTriggerSummary and
 * LastRefreshSourceSchemaTriggerSummary fields with structured SDataSourceSettingsDictionary
 * objects. Upgrade compares the stored type name with the injected definition's type name. For
 * each summary it then splits the text on the MsSqlServerConnectionInfo marker and pulls "Name:
 * value" lines out with a regex. The text before the first marker is read with the definition's
 * name mapping, and the text after the second marker with a fixed MsSql mapping. Downgrade is not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class DynamicsAxDataSourceSettingsSummaryUpgraderAdapter : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		/// <summary>
		/// Supplies the matching data source type name and the raw-to-upgraded name mappings used
		/// on the text before the first marker; in each mapping pair, Key is the raw name and Value
		/// the upgraded name.
		/// </summary>
		private IDynamicsAxDataSourceSettingsSummaryDefinition definition;
		public DynamicsAxDataSourceSettingsSummaryUpgraderAdapter(IDynamicsAxDataSourceSettingsSummaryDefinition dataSourceSettingsDefinition)
		{
			definition = dataSourceSettingsDefinition;
		}

		public Version FromVersion => LegacyModellerVersion.V2016P0R29;

		public Version ToVersion => LegacyModellerVersion.V2016P0R30;

		/// <summary>
		/// Exact string comparison, so any other class name, including the same class written with
		/// different spacing or extra assembly details, returns false.
		/// </summary>
		public bool CanUpgrade(string qualifiedClassName)
		{
			return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
		}

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			throw new NotSupportedException();
		}

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			// JSON for any other data source type is returned unchanged, so both old trigger
			// summary fields stay in place.
			if (json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName") != definition.DataSourceTypeName)
			{
				return;
			}
			UpgradeLastTestConnectionSummary(json);
			UpgradeLastRefreshSourceSchemaSummary(json);
		}

		private void UpgradeLastRefreshSourceSchemaSummary(JsonObject json)
		{
			ApplyRefreshSourceUpgrade(json, ParseRefreshSourceSchemaSettingSummary(json));
		}

		private void UpgradeLastTestConnectionSummary(JsonObject json)
		{
			ApplyTestConnectionUpgrade(json, ParseTestConnectionSettingSummary(json));
		}

		private Dictionary<string, object> ParseRefreshSourceSchemaSettingSummary(JsonObject json)
		{
			string summaryText = json.SafeValueAs<string>("LastRefreshSourceSchemaTriggerSummary");
			// Null means no summary to convert; the caller then writes no new field but still
			// removes the old key.
			if (summaryText == null)
			{
				return null;
			}
			// Part 0 is the text before the first marker and part 2 the text after the second one;
			// part 1, between the two markers, is never read.
			string[] summaryParts = summaryText.Split("MsSqlServerConnectionInfo");
			return ParseSettings(summaryParts[0], definition.RefreshSchemaSettings).Concat(ParseSettings(summaryParts[2], MsSqlRefreshSourceSchemaSettings)).ToDictionary();
		}

		private Dictionary<string, object> ParseTestConnectionSettingSummary(JsonObject json)
		{
			string summaryText = json.SafeValueAs<string>("LastTestConnectionTriggerSummary");
			if (summaryText == null)
			{
				return null;
			}
			string[] summaryParts = summaryText.Split("MsSqlServerConnectionInfo");
			return ParseSettings(summaryParts[0], definition.TestConnectionSettings).Concat(ParseSettings(summaryParts[2], MsSqlTestConnectionSettings)).ToDictionary();
		}

		private static void ApplyRefreshSourceUpgrade(JsonObject json, IDictionary<string, object> settingSummary)
		{
			if (settingSummary != null)
			{
				json["LastRefreshSourceSchemaSettingSummary"] = SerializeSettings(settingSummary);
			}
			// The removal runs whether or not a summary was parsed, so after upgrading a matching
			// data source this trigger field is always gone.
			json.Remove("LastRefreshSourceSchemaTriggerSummary");
		}

		private static void ApplyTestConnectionUpgrade(JsonObject json, IDictionary<string, object> settingSummary)
		{
			if (settingSummary != null)
			{
				json["LastTestConnectionSettingSummary"] = SerializeSettings(settingSummary);
			}
			json.Remove("LastTestConnectionTriggerSummary");
		}

		private static JsonObject SerializeSettings(IDictionary<string, object> settingSummary)
		{
			return JsonObjectExtensions.ParseJsonObject("{\r\n\t\"$type\": \"ObmeDor.SerializationModel.SDataSourceSettingsDictionary, ObmeDor.SerializationModel\",\r\n\t\"Settings\": " + SerializeInnerSettings(settingSummary) + "\r\n}");
		}

		private static string SerializeInnerSettings(IDictionary<string, object> settingSummary)
		{
			// Sorting by key keeps the order of the Settings content fixed no matter which order
			// the mappings list the names in.
			return JsonObjectExtensions.ParseJsonObject(settingSummary.OrderBy((KeyValuePair<string, object> kv) => kv.Key).ToList().PelvazoToPersistedJson()).CloneAndClearIds()
				.ToString();
		}

		private static IEnumerable<KeyValuePair<string, object>> ParseSettings(string summary, IReadOnlyList<KeyValuePair<string, string>> nameMapping)
		{
			// Yields one pair for each mapping entry whose raw name was found, keyed by the
			// upgraded name; names not found give null and are dropped, while empty values are
			// kept as empty strings.
			return from name in nameMapping
				select MatchSetting(summary, name.Key, name.Value, nameMapping.Keys()) into match
				where match.Value != null
				select match;
		}

		private static KeyValuePair<string, object> MatchSetting(string summary, string setting, string upgradedSetting, IEnumerable<string> settings)
		{
			return new KeyValuePair<string, object>(upgradedSetting, SafeMatch(summary, setting, settings));
		}

		private static string SafeMatch(string summary, string setting, IEnumerable<string> settings)
		{
			return ResolveEmpty(GroupValue(MatchString(summary, setting)), settings);
		}

		private static string ResolveEmpty(string matched, IEnumerable<string> settings)
		{
			// A value that is exactly another setting name plus a colon means the field was blank.
			// For example, "UserName: \nPassword:\n" makes UserName capture "Password:", which
			// this method turns into "".
			if (matched == null || !settings.Any((string s) => s + ":" == matched))
			{
				return matched;
			}
			return "";
		}

		private static Match MatchString(string summary, string setting)
		{
			// The name is placed into the pattern unescaped, and \s+ can run past a newline, so a
			// blank value captures the text of the following line.
			return Regex.Match(summary, setting + ":" + "\\s+([^\\n]+)");
		}

		private static string GroupValue(Match match)
		{
			if (!match.Success)
			{
				return null;
			}
			return match.Groups[1].Value.Trim();
		}

		/// <summary>
		/// Maps names found after the second marker to MsSql-prefixed keys so they stay apart from
		/// the first part's keys; a new array is built on every access.
		/// </summary>
		private IReadOnlyList<KeyValuePair<string, string>> MsSqlTestConnectionSettings => new KeyValuePair<string, string>[5]
		{
			new KeyValuePair<string, string>("Server", "MsSqlServer"),
			new KeyValuePair<string, string>("Authentication", "MsSqlAuthentication"),
			new KeyValuePair<string, string>("UserName", "MsSqlUserName"),
			new KeyValuePair<string, string>("Password", "MsSqlPassword"),
			new KeyValuePair<string, string>("Database", "MsSqlDatabase")
		};

		private IReadOnlyList<KeyValuePair<string, string>> MsSqlRefreshSourceSchemaSettings => new KeyValuePair<string, string>[2]
		{
			new KeyValuePair<string, string>("Server", "MsSqlServer"),
			new KeyValuePair<string, string>("Database", "MsSqlDatabase")
		};
	}
}
