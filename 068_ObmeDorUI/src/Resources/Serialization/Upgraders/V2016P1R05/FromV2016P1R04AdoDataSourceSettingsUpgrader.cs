using System;
using ObmeDor.UI.Resources.Serialization.Upgraders.Legacy;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R05
{
    /// <summary>
    /// Upgrades ADO data source settings to add the new AssemblyDirectory setting.
    /// </summary>
    /// <remarks>
    /// This upgrader takes advantage of the legacy ILegacyNewDataSourceSettingsUpgrader support.
    /// </remarks>
    public class FromV2016P1R04AdoDataSourceSettingsUpgrader : ILegacyNewDataSourceSettingsUpgrader
    {
        private const string AssemblyDirectory = "AssemblyDirectory";

        /// <summary>
        /// AssemblyDirectory is appended with an empty value, so upgraded ADO sources start with no
        /// directory configured.
        /// </summary>
        public void Upgrade(JsonArray settings)
        {
            var newSetting = new JsonObject
            {
                ["Key"] = AssemblyDirectory,
                ["Value"] = "",
            };

            // There is no check for an existing key, so this relies on the setting being absent at
            // version R04.
            settings.Add(newSetting);
        }

        public bool CanUpgrade(string dataSourceQualifiedClassName)
        {
            // Only the ADO data source type gets the new setting; every other type is left alone.
            return dataSourceQualifiedClassName == "ObmeDor.DataSource.Ado.AdoDataSource, ObmeDor.DataSource.Ado";
        }

        public Version FromVersion => DataSourceResourceVersion.V2016P1R04;
        public Version ToVersion => DataSourceResourceVersion.V2016P1R05;
    }
}
