/*
 * Ensures that the settings array of each listed data source type holds a
 * "ConnectionStringOverride" entry after the V2017P1R03 to V2017P1R04 step, and adds one with an
 * empty string value when none exists. It shares its versions with
 * AxConnectionStringOverrideUpgrader but uses a different key and a list of types that has no name
 * in common with that one's list. For any single data source, at most one of the two keys is
 * added.
 */
using System;
using System.Linq;

using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R04
{
    public class ConnectionStringOverrideUpgrader : ILegacyDataSourceSettingsAndSummaryUpgrader
    {
        /// <summary>
        /// The same constant is used for the lookup and for the new entry, so the check and the
        /// write always agree on the key.
        /// </summary>
        private const string ConnectionStringOverrideKey = "ConnectionStringOverride";

        private static readonly string[] SupportedDataTypes = new string[]
                                                                  {
                                                                      "ObmeDor.DataSource.AzureSql.AzureSqlDataSource, ObmeDor.DataSource.AzureSql",
                                                                      "ObmeDor.DataSource.MsSqlServer.MsSqlServerDataSource, ObmeDor.DataSource.MsSqlServer",
                                                                      "ObmeDor.DataSource.DynamicsNav.DynamicsNavDataSource, ObmeDor.DataSource.DynamicsNav",
                                                                      "ObmeDor.DataSource.SageX3.MsSqlServer.SageX3DataSource, ObmeDor.DataSource.SageX3.MsSqlServer",
                                                                      "ObmeDor.DataSource.Sage300.Sage300DataSource, ObmeDor.DataSource.Sage300",
                                                                      "ObmeDor.DataSource.Sage500.Sage500DataSource, ObmeDor.DataSource.Sage500",
                                                                  };

        public Version FromVersion => DataSourceResourceVersion.V2017P1R03;

        public Version ToVersion => DataSourceResourceVersion.V2017P1R04;

        public void Upgrade(JsonArray settings)
        {
            // Each entry is read as a JsonObject. An existing entry with this key keeps whatever
            // override was stored, because the method returns before adding anything.
            if (settings.Values<JsonObject>().Any(s => s.ValueAs<string>("Key") == ConnectionStringOverrideKey))
            {
                return;
            }

            var newSetting = new JsonObject()
                          {
                              ["Key"] = ConnectionStringOverrideKey,
                              ["Value"] = string.Empty,
                          };

            // The new entry is appended at the end, and existing entries keep their order.
            settings.Add(newSetting);
        }

        public bool CanUpgrade(string dataSourceQualifiedClassName) => SupportedDataTypes.Contains(dataSourceQualifiedClassName);
    }
}
