/*
 * Adds a WarehouseOptions object to serialized SRole JSON as a model role resource moves from
 * V2017P2R02 to V2017P3. The new object is typed as SRoleWarehouseOptions and has SQL user
 * creation turned off. It also stores a password that the injected generator produces and encrypts
 * on each Upgrade call.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P3
{
    public class FromV2017P2R02WarehouseOptionsUpgrader : IJObjectUpgrader
    {
        private readonly IEncryptedPasswordGenerator encryptedPasswordGenerator;

        public FromV2017P2R02WarehouseOptionsUpgrader(IEncryptedPasswordGenerator encryptedPasswordGenerator)
        {
            this.encryptedPasswordGenerator = encryptedPasswordGenerator;
        }

        public Version FromVersion => TypeInfo.ModelRoleResourceVersion.V2017P2R02;

        public Version ToVersion => TypeInfo.ModelRoleResourceVersion.V2017P3;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // $type names the assembly-qualified class of this nested object, in the same form
            // that CanUpgrade matches for the role itself.
            var warehouseOptions = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SRoleWarehouseOptions, ObmeDor.SerializationModel",
                ["CreateSqlUser"] = false,
                ["SqlUserPassword"] = encryptedPasswordGenerator.GenerateEncryptedPassword()
            };

            // The V2017P4 and V2020P1 steps read WarehouseOptions back from the role and add
            // fields to it, so this key must exist before they run.
            json.Add("WarehouseOptions", warehouseOptions);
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
