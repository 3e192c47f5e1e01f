/*
 * Adds CreateAdUsers, set to false, inside the role's WarehouseOptions as a model role resource
 * moves from V2017P4 to V2020P1, leaving the other warehouse settings as they are.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2020P1
{
    public class FromV2017P4AddCreateAdUsersUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => TypeInfo.ModelRoleResourceVersion.V2017P4;

        public Version ToVersion => TypeInfo.ModelRoleResourceVersion.V2020P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var warehouseOptions = json.ValueAs<JsonObject>("WarehouseOptions");
            // Because it defaults to false, the new option is off for every upgraded role until it
            // is changed.
            warehouseOptions["CreateAdUsers"] = false;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SRole, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
