/*
 * Upgrades a serialized model server from V2016P1R01 to V2016P1R02. It retags the object as
 * SModelServer and moves the last test-connection summary and last known connection status from
 * top-level keys onto the Warehouse object, and onto the Cube object when one exists.
 * ClearIdsAndRemove detaches each old value and clears its ids before it is attached under the new
 * key. CanUpgrade accepts either of two server types.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelServerResource.V2016P1R02
{
    public class FromV2016P1R01MoveLastConnectionSummaryAndStatusUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => MicrosoftModelServerResourceVersion.V2016P1R01;
        public Version ToVersion => MicrosoftModelServerResourceVersion.V2016P1R02;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json[ElementLabel.Base.Tag] = ClassNameProvider.NonUiSerializationModel.SModelServer.JsonType;
            // Warehouse must be present; Cube is optional, and when it is missing the cube keys
            // stay at the top level.
            var warehouse = json["Warehouse"] as JsonObject;
            warehouse["LastTestConnectionSettingsSummary"] = ClearIdsAndRemove(json, "LastWarehouseTestConnectionSettingsSummary");
            warehouse["LastKnownConnectionStatus"] = ClearIdsAndRemove(json, "LastKnownWarehouseConnectionStatus");

            var cube = json["Cube"] as JsonObject;
            if (cube is not null)
            {
                // The source key spells "SettingSummary" without an s, unlike the warehouse key,
                // and must match the stored name exactly.
                cube["LastTestConnectionSettingsSummary"] = ClearIdsAndRemove(json, "LastCubeTestConnectionSettingSummary");
                cube["LastKnownConnectionStatus"] = ClearIdsAndRemove(json, "LastKnownCubeConnectionStatus");
            }
        }

        /// <summary>
        /// Returns the removed value as a JsonObject, or null when the key was absent or not an
        /// object. The null-conditional then skips clearing, and the new key receives null.
        /// </summary>
        private static JsonObject ClearIdsAndRemove(JsonObject token, string key)
        {
            var result = token.Remove(key) as JsonObject;
            result?.ClearIdsRecursive();
            return result;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SMicrosoftModelServer.QualifiedType.QualifiedTypeName || qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SMsSqlWarehouseOnlyModelServer.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
