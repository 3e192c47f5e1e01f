/*
 * Turns the typed property list of a SageX3 data source, as stored at V2016P0R59, into flat
 * DataSourceSetting entries for V2016P0R60. Each typed property is a JSON object with a Key and a
 * Value, and the three private lookups find one by key and return its value or null. GetSettings
 * yields the SqlConnectionInfo fields first, then the caption language code, folder schema,
 * primary company and selected companies, filling gaps with defaults. Everything is lazy, so the
 * lookups and any language-reset log message happen only as the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R59;
using Pelvazo.Serialization;
using GarmeFen.Core.Localization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R60
{
	public class SageX3DataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.SageX3.SageX3DataSource, ObmeDor.DataSource.SageX3";

		public Version FromVersion => LegacyModellerVersion.V2016P0R59;

		public Version ToVersion => LegacyModellerVersion.V2016P0R60;

		/// <summary>
		/// Yields ten settings in a fixed order. A missing CaptionLanguage becomes 1033, and a
		/// missing SelectedFolderSchema or PrimaryCompany becomes an empty string.
		/// </summary>
		public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
		{
			foreach (var setting in MsSqlConnectionInfoSettings(GetJsonObject("SqlConnectionInfo", typeProperties)))
			{
				yield return setting;
			}

			yield return new DataSourceSetting(
				"SageCaptionLanguageCode",
				GetBestGuessSageLanguageCodeFromLcid(GetIntValueSafe("CaptionLanguage", typeProperties) ?? 1033, logger));
			yield return new DataSourceSetting(
				"SelectedFolderSchema",
				GetStringValueSafe("SelectedFolderSchema", typeProperties) ?? string.Empty);
			yield return new DataSourceSetting(
				"PrimaryCompany",
				GetStringValueSafe("PrimaryCompany", typeProperties) ?? string.Empty);
			yield return new DataSourceSetting(
				"SelectedCompanies",
				GetJsonObject("SelectedCompanies", typeProperties).CloneAndClearIds());
		}

		/// <summary>
		/// Maps the LCID through a fixed table to a three-letter code; for example, 1036 gives FRA.
		/// Any unlisted value, or null, logs SageX3LanguageSettingReset with that value and returns
		/// ENG.
		/// </summary>
		private static string GetBestGuessSageLanguageCodeFromLcid(int? lcid, IUpgradeMessageLogger logger)
		{
			switch (lcid)
			{
				// BRA
				case 2057:
					return "BRI";
				// CHN
				case 2052:
					return "CHI";
				// ENG
				case 1033:
					return "ENG";
				// FRA
				case 1036:
					return "FRA";
				// GER
				case 1031:
					return "GER";
				// ITA
				case 1040:
					return "ITA";
				// POL
				case 1045:
					return "POL";
				// POR
				case 2070:
					return "POR";
				// RUS
				case 1049:
					return "RUS";
				// SPA
				case 3082:
					return "SPA";
			}
			logger.Log(new UpgradeMessage(UpgradeMessageText.SageX3LanguageSettingReset.FormatLocal(lcid)));
			return "ENG";
		}

		/// <summary>
		/// Missing fields get defaults: empty Server, UserName and Database, Authentication
		/// Windows, and SetupCommands SET DEADLOCK_PRIORITY LOW;.
		/// </summary>
		private static IEnumerable<DataSourceSetting> MsSqlConnectionInfoSettings(JsonObject connectionInfo)
		{
			yield return new DataSourceSetting("Server", connectionInfo.SafeValueAs<string>("Server") ?? string.Empty);
			yield return new DataSourceSetting("UserName", connectionInfo.SafeValueAs<string>("UserName") ?? string.Empty);
			// Reads Password.EncryptedValue. If either level is missing, the encrypted empty
			// password from the V2016P0R58 null upgrader is stored instead.
			yield return new DataSourceSetting(
				"Password",
				connectionInfo
					.SafeValueAs<JsonObject>("Password")
					?.SafeValueAs<string>("EncryptedValue")
				?? FromV2016P0R58NullDataSourceSettingsUpgrader.EncryptedEmptyPassword);
			yield return new DataSourceSetting("Authentication", connectionInfo.SafeValueAs<string>("Authentication") ?? "Windows");
			yield return new DataSourceSetting("Database", connectionInfo.SafeValueAs<string>("Database") ?? string.Empty);
			yield return new DataSourceSetting("SetupCommands", connectionInfo.SafeValueAs<string>("SetupCommands") ?? "SET DEADLOCK_PRIORITY LOW;");
		}

		/// <summary>
		/// All three lookups use SingleOrDefault: no property with the key gives null, and two
		/// properties with the same key make it throw InvalidOperationException.
		/// </summary>
		private static string GetStringValueSafe(string key, IReadOnlyList<JsonObject> typeProperties)
			=> typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.SafeValueAs<string>("Value");

		private static int? GetIntValueSafe(string key, IReadOnlyList<JsonObject> typeProperties)
			=> typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.SafeValueAs<int>("Value");

		private static JsonObject GetJsonObject(string key, IReadOnlyList<JsonObject> typeProperties)
			=> typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == key)?.ValueAs<JsonObject>("Value");
	}
}
