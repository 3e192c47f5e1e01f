/*
 * Lets a settings upgrader that works on a bare settings array run as a JSON object upgrader for
 * serialized data sources. CanUpgrade selects SDataSource objects. Upgrade then reads the data
 * source's own type name and hands over its settings array only if the wrapped upgrader accepts
 * that type.
 */
using System;
using JetBrains.Annotations;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.Legacy
{
    public class LegacyNewDataSourceSettingsUpgraderAdapter : IJObjectUpgrader
    {
        private readonly ILegacyNewDataSourceSettingsUpgrader dataSourceSettingsUpgrader;

        public LegacyNewDataSourceSettingsUpgraderAdapter(
            ILegacyNewDataSourceSettingsUpgrader dataSourceSettingsUpgrader)
        {
            this.dataSourceSettingsUpgrader = dataSourceSettingsUpgrader;
        }

        /// <summary>
        /// Both version bounds come from the wrapped upgrader, so the adapter sits at whatever step
        /// that upgrader targets.
        /// </summary>
        public Version FromVersion => dataSourceSettingsUpgrader.FromVersion;

        public Version ToVersion => dataSourceSettingsUpgrader.ToVersion;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The data source type comes from TypeProperties.AssemblyQualifiedName. This is the
            // assembly-qualified class name that the wrapped CanUpgrade compares against.
            string dataSourceType = json
                .ValueAs<JsonObject>("TypeProperties")
                .ValueAs<string>("AssemblyQualifiedName");

            if (dataSourceSettingsUpgrader.CanUpgrade(dataSourceType))
            {
                // The settings list sits under Settings.$values. This array object is passed on as
                // is and the JSON is not reassigned afterwards, so changes made to the array stay
                // in the JSON.
                JsonArray settings = json
                    .ValueAs<JsonObject>("Settings")
                    .ValueAs<JsonArray>("$values");

                dataSourceSettingsUpgrader.Upgrade(settings);
            }
        }

        public bool CanUpgrade(string qualifiedClassName) =>
            qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
