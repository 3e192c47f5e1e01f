/*
 * Adds an AutoSourceLoadDefaults object to serialized SDataSource objects when moving from V2024P1
 * to V2026P1, and deletes it on downgrade.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2026P1
{
    public class FromV2024P1AddAutoSourceLoadDefaultsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion
            => DataSourceResourceVersion.V2024P1;

        public Version ToVersion
            => DataSourceResourceVersion.V2026P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The object carries no property other than its $type marker.
            var autoSourceLoadDefaults = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SAutoSourceLoadDefaults, ObmeDor.SerializationModel"
            };

            // Assigned unconditionally, replacing any AutoSourceLoadDefaults already present,
            // unlike the V2024P1 step, which keeps an existing KnownSourceDimensions.
            json["AutoSourceLoadDefaults"] = autoSourceLoadDefaults;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The ContainsKey guard makes downgrade a no-op for objects that never had the
            // property.
            if (json.ContainsKey("AutoSourceLoadDefaults"))
                json.Remove("AutoSourceLoadDefaults");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }
    }
}
