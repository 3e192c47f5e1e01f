/*
 * Upgrade and Downgrade are inverses: one adds TableFilterExpressions under Permissions and the
 * other removes it, so a role can move either way between V2020P1 and V2026P3.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2026P3
{
    /// <summary>
    /// Upgrades ModelRoleResource from V2020P1 to V2026P3 by adding an empty
    /// TableFilterExpressions list to the role permissions.
    /// </summary>
    public class FromV2020P1TableFilterExpressionsUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => ModelRoleResourceVersion.V2020P1;

        public Version ToVersion => ModelRoleResourceVersion.V2026P3;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Permissions is a nested object of the role, and the new key is placed there rather
            // than at the top level.
            var permissions = json.ValueAs<JsonObject>("Permissions");

            // Add TableFilterExpressions as empty list
            permissions["TableFilterExpressions"] = new JsonArray();
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SRole, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var permissions = json.ValueAs<JsonObject>("Permissions");
            // Only this key is removed, so any filter expressions stored under it are discarded on
            // the way down.
            permissions.Remove("TableFilterExpressions");
        }
    }
}
