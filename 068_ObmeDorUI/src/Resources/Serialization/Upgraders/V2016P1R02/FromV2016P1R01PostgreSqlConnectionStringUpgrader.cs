/*
 * Adds Port and CommandTimeout entries to the settings of PostgreSQL data sources when a data
 * source resource moves from V2016P1R01 to V2016P1R02. CanUpgrade accepts only the PostgreSQL data
 * source class, and Upgrade then appends the two Key/Value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.Serialization.Upgraders.Legacy;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R02
{
    /// <summary>
    /// When upgrading <see cref="IJsonDataSourceResource"/> from
    /// v2016.1.R01, the port and command-timeout settings are accounted for.
    /// </summary>
    public class FromV2016P1R01PostgreSqlConnectionStringUpgrader : ILegacyNewDataSourceSettingsUpgrader
    {
        private const string PortKey = "Port";
        private const string CommandTimeoutKey = "CommandTimeout";

        public void Upgrade(JsonArray settings)
        {
            // 5432 is PostgreSQL's standard port.
            AddKey(settings, PortKey, 5432);
            AddKey(settings, CommandTimeoutKey, 0);
        }

        /// <summary>
        /// Appends without checking for an existing entry, so a settings array that already holds
        /// the key ends up with two entries for it.
        /// </summary>
        private static void AddKey(JsonArray settings, string key, int value)
        {
            var newSetting = new JsonObject
            {
                ["Key"] = key,
                ["Value"] = value,
            };

            settings.Add(newSetting);
        }

        private static readonly HashSet<string> SupportedDataSourceTypes = new HashSet<string>
        {
            "ObmeDor.DataSource.PostgreSql.PostgreSqlDataSource, ObmeDor.DataSource.PostgreSql",
        };

        public bool CanUpgrade(string dataSourceQualifiedClassName)
        {
            // A HashSet with the default comparer, so the match is exact and case-sensitive.
            return SupportedDataSourceTypes.Contains(dataSourceQualifiedClassName);
        }

        public Version FromVersion => DataSourceResourceVersion.V2016P1R01;
        public Version ToVersion => DataSourceResourceVersion.V2016P1R02;
    }
}
