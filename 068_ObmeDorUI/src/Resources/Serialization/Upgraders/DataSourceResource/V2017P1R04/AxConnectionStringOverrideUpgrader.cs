/*
 * Adds an "MsSqlConnectionStringOverride" entry with an empty string value to the settings array
 * of the listed data source types during the V2017P1R03 to V2017P1R04 step. Upgrade first scans
 * the array and returns without changes if an entry already has that key, so repeated runs add the
 * entry at most once.
 */
using System;
using System.Linq;

using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R04
{
    public class AxConnectionStringOverrideUpgrader : ILegacyDataSourceSettingsAndSummaryUpgrader
    {
        private const string ConnectionStringOverrideKey = "MsSqlConnectionStringOverride";

        /// <summary>
        /// These are the exact qualified class names that CanUpgrade accepts, and a type that is
        /// not listed never receives the override key.
        /// </summary>
        private static readonly string[] SupportedDataTypes = new string[]
            {
                "ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, ObmeDor.DataSource.DynamicsAx7",
                "ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, ObmeDor.DataSource.DynamicsAx6",
                "ObmeDor.DataSource.DynamicsAx5.DynamicsAx5DataSource, ObmeDor.DataSource.DynamicsAx5",
            };

        public Version FromVersion => DataSourceResourceVersion.V2017P1R03;

        public Version ToVersion => DataSourceResourceVersion.V2017P1R04;

        public void Upgrade(JsonArray settings)
        {
            // The key match is exact and case-sensitive, and an existing entry with this key stops
            // the step whatever its value.
            if (settings.Values<JsonObject>().Any(s => s.ValueAs<string>("Key") == ConnectionStringOverrideKey))
            {
                return;
            }

            var newSetting = new JsonObject()
                                 {
                                     ["Key"] = ConnectionStringOverrideKey,
                                     ["Value"] = string.Empty,
                                 };

            settings.Add(newSetting);
        }

        public bool CanUpgrade(string dataSourceQualifiedClassName) => SupportedDataTypes.Contains(dataSourceQualifiedClassName);
    }
}
