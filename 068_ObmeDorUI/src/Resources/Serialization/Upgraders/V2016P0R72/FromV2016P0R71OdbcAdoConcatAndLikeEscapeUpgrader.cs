/*
 * Adds two settings to Odbc and Ado data sources at the V2016P0R71 to V2016P0R72 step: a string
 * concatenation operator of || and a LIKE escape character of one backslash. CanUpgrade matches
 * the exact assembly-qualified class names in a set. Upgrade appends one Key/Value object per
 * setting to the settings array.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.Legacy;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R72
{
    internal class FromV2016P0R71OdbcAdoConcatAndLikeEscapeUpgrader : ILegacyNewDataSourceSettingsUpgrader
    {
        private static readonly HashSet<string> SupportedDataTypes = new HashSet<string>() {
            "ObmeDor.Source.Odbc.OdbcDataSource, ObmeDor.Source.Odbc",
            "ObmeDor.DataSource.Ado.AdoDataSource, ObmeDor.DataSource.Ado"
        };

        private const string StringConcatenationOperatorKey = "StringConcatenationOperator";

        private const string LikeEscapeCharacterKey = "LikeEscapeCharacter";

        public Version FromVersion => LegacyModellerVersion.V2016P0R71;

        public Version ToVersion => LegacyModellerVersion.V2016P0R72;

        public void Upgrade(JsonArray settings)
        {
            AddKey(settings, StringConcatenationOperatorKey, "||");
            AddKey(settings, LikeEscapeCharacterKey, @"\");
        }

        /// <summary>
        /// Appends without looking for an existing entry, so a key already in the array would
        /// appear twice.
        /// </summary>
        private static void AddKey(JsonArray settings, string key, string value)
        {
            var kvp = new JsonObject
            {
                ["Key"] = key,
                ["Value"] = value
            };

            settings.Add(kvp);
        }

        public bool CanUpgrade(string dataSourceQualifiedClassName)
        {
            return SupportedDataTypes.Contains(dataSourceQualifiedClassName);
        }
    }
}
