/*
 * Rewrites the JSON of a serialized data source or data source loader when moving from V2016P0R30
 * to V2016P0R31, so that each known setting summary records its settings as a list of key/value
 * pairs instead of a dictionary. Upgrade runs each summary through UpgradeSummary, which turns the
 * stored object into text, swaps the dictionary type name for the list type name, and parses the
 * result back into a JsonObject. CanUpgrade limits this to three serialized model types.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R31
{
	/// <summary>
	/// Transform for the JSON for a <see cref="ObmeDor.SerializationModel.SDataSource" /> instance,
	/// so that the upgraded version matches the current schema
	/// </summary>
	public class FromV2016P0R30SDataSourceSettingsDictionaryUpgrader : IJObjectUpgrader
	{
		#region IVersionUpgrade Members

		/// <summary>
		/// Type name that marks a string-to-object dictionary in the serialized summary text.
		/// </summary>
		private const string SerializedDictionary =
                @"System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib";

        /// <summary>
        /// Replacement type name: a list of string/object key/value pairs.
        /// </summary>
        private const string SerializedList =
                @"System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib]], mscorlib";

        public Version FromVersion => LegacyModellerVersion.V2016P0R30;

        public Version ToVersion => LegacyModellerVersion.V2016P0R31;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            UpgradeSummary(json, "LastTestConnectionSettingSummary");
            UpgradeSummary(json, "LastRefreshSourceSchemaSettingSummary");
            UpgradeSummary(json, "LastSourceTableSchemaSettingSummary");
            UpgradeSummary(json, "LastSourceSchemaSettingSummary");
            UpgradeSummary(json, "LastSourceSchemaSettingSummary");
        }

        /// <summary>
        /// A summary that reads as null is left untouched; otherwise its old value is removed and
        /// replaced by the parsed, rewritten copy.
        /// </summary>
        private static void UpgradeSummary(JsonObject json, string summaryIdentifier)
        {
            object summary = json[summaryIdentifier];

            if (summary == null)
                return;

            json.Remove(summaryIdentifier);
            // The summary is rewritten as text, so the swap reaches every place inside it, at any
            // depth, where the dictionary type name appears.
            json[summaryIdentifier] = ReplaceDictionaryWithList(summary.ToString());
        }

        private static JsonObject ReplaceDictionaryWithList(string settingSummary)
        {
            return Replace(settingSummary).ParseJsonObject();
        }

        private static string Replace(string settingSummary)
        {
            // An exact, case-sensitive text match, so a type name written any other way stays as
            // it was.
            return settingSummary.Replace(SerializedDictionary, SerializedList);
        }

        #endregion

        #region IJsonObjectUpgradeTransform Members

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel" ||
                   qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel" ||
                   qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }

        /// <summary>
        /// Only the forward direction is supported; calling Downgrade always throws.
        /// </summary>
        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) { throw new NotImplementedException(); }

        #endregion
	}
}
