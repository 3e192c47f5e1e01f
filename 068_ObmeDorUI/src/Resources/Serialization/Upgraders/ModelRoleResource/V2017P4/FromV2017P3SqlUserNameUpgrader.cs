/*
 * Adds SQL user name settings to the role's WarehouseOptions as a model role resource moves from
 * V2017P3 to V2017P4. The role name is used for the SQL user, and the explicit SqlUserName starts
 * empty.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P4
{
    public class FromV2017P3SqlUserNameUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => TypeInfo.ModelRoleResourceVersion.V2017P3;

        public Version ToVersion => TypeInfo.ModelRoleResourceVersion.V2017P4;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // This relies on WarehouseOptions, which the V2017P3 step adds; the new fields go on
            // that nested object, not on the role.
            var warehouseOptions = json.ValueAs<JsonObject>("WarehouseOptions");
            warehouseOptions["ShouldUseRoleNameForSqlUserName"] = true;
            warehouseOptions["SqlUserName"] = string.Empty;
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
