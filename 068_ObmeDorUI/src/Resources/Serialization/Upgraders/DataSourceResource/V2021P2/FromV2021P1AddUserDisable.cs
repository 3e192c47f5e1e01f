/*
 * Adds a UserDisabled flag to serialized SDataSource objects when moving from V2021P1 to V2021P2,
 * and removes it again on downgrade.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2021P2
{
    public class FromV2021P1AddUserDisable : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Keeps an existing value and fills in false only when the indexer yields null for the
            // key.
            json["UserDisabled"] = json["UserDisabled"] ?? false;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Removes the key only when it currently holds a non-null value.
            if (json["UserDisabled"] != null)
                json.Remove("UserDisabled");
        }

        public Version FromVersion
            => DataSourceResourceVersion.V2021P1;

        public Version ToVersion
            => DataSourceResourceVersion.V2021P2;
    }
}
