/*
 * Upgrades a serialized data source object from one legacy modeller version to the next by
 * reshaping its "LastRefreshSourceSchemaSettingSummary" child in place. Upgrade finds that child
 * and stamps a new "$type" on it. It then either creates an empty typed Settings list when none
 * exists, or lifts the "UseStoredFile" and "StoredFileHash" entries out of the Settings "$values"
 * array into direct properties of the summary. CanUpgrade matches a single assembly-qualified
 * class name.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R53
{
    public class FromV2016P0R52RefreshSettingsSummaryUpgrader : IJObjectUpgrader
    {
        #region Implementation of IJObjectUpgrader

        public Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R52; }
        }

        public Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R53; }
        }

        /// <summary>
        /// The json object is changed in place. The "$type" is rewritten before the settings are
        /// touched, and both steps work on the same summary object.
        /// </summary>
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var lastRefreshSourceSchemaSettingSummary =
                json.SafeValueAs<JsonObject>("LastRefreshSourceSchemaSettingSummary");

            // A source without a summary is left exactly as it was.
            if (lastRefreshSourceSchemaSettingSummary == null)
            {
                //nothing to upgrade
                return;
            }

            UpgradeType(lastRefreshSourceSchemaSettingSummary);
            UpgradeSettings(lastRefreshSourceSchemaSettingSummary);
        }

        private static void UpgradeSettings(JsonObject lastRefreshSourceSchemaSettingSummary)
        {
            // With no Settings there is nothing to move, so an empty list in the serializer's
            // "$type"/"$values" shape is written and the method returns early.
            if (lastRefreshSourceSchemaSettingSummary["Settings"] == null)
            {
                lastRefreshSourceSchemaSettingSummary["Settings"] = new JsonObject();

                lastRefreshSourceSchemaSettingSummary.ValueAs<JsonObject>("Settings")["$type"]
                    = "System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib]," +
                      "[System.Object, mscorlib]], mscorlib]], mscorlib";

                lastRefreshSourceSchemaSettingSummary.ValueAs<JsonObject>("Settings")["$values"] = new JsonArray();

                return;
            }

            // Each move reads Settings."$values" again and acts only if its key is present, so
            // either one can be absent without affecting the other.
            MoveUseStoredFile(lastRefreshSourceSchemaSettingSummary);
            MoveStoredFileHash(lastRefreshSourceSchemaSettingSummary);
        }

        private static void MoveUseStoredFile(JsonObject lastRefreshSourceSchemaSettingSummary)
        {
            var settingsValue = lastRefreshSourceSchemaSettingSummary.ValueAs<JsonObject>("Settings")
                .ValueAs<JsonArray>("$values");

            // Only the first entry with this key is moved; a second entry with the same key would
            // stay in the list.
            var useStoredFileSetting = settingsValue.Values<JsonObject>().FirstOrDefault(v => v.ValueAs<string>("Key") == "UseStoredFile");

            if (useStoredFileSetting != null)
            {
                // bool.Parse ignores case and throws on any other text. For example,
                // {"Key":"UseStoredFile","Value":"True"} becomes UseStoredFile = true on the
                // summary, and the entry is removed from the list.
                lastRefreshSourceSchemaSettingSummary["UseStoredFile"] = bool.Parse(useStoredFileSetting.ValueAs<string>("Value"));
                settingsValue.Remove(useStoredFileSetting);
            }
        }

        private static void MoveStoredFileHash(JsonObject lastRefreshSourceSchemaSettingSummary)
        {
            var settingsValue = lastRefreshSourceSchemaSettingSummary.ValueAs<JsonObject>("Settings")
                .ValueAs<JsonArray>("$values");

            // Here the variable holds the "StoredFileHash" entry, not a "UseStoredFile" one.
            var useStoredFileSetting = settingsValue.Values<JsonObject>().FirstOrDefault(v => v.ValueAs<string>("Key") == "StoredFileHash");

            if (useStoredFileSetting != null)
            {
                // The hash is copied as the same string, with no parsing.
                lastRefreshSourceSchemaSettingSummary["StoredFileHash"] = useStoredFileSetting.ValueAs<string>("Value");
                settingsValue.Remove(useStoredFileSetting);
            }

        }

        private static void UpgradeType(JsonObject lastRefreshSourceSchemaSettingSummary)
        {
            // Any existing "$type" on the summary is overwritten unconditionally.
            lastRefreshSourceSchemaSettingSummary["$type"] =
                "ObmeDor.SerializationModel.SRefreshSchemaTriggerSummary, ObmeDor.SerializationModel";
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // This is an exact, case-sensitive comparison against the full assembly-qualified
            // name.
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
