/*
 * Removes the Name and Description keys from serialized SRole JSON as a model role resource moves
 * from V2017P2R01 to V2017P2R02.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P2R02
{
    public class FromV2017P2R01NameAndDescriptionsUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => TypeInfo.ModelRoleResourceVersion.V2017P2R01;

        public Version ToVersion => TypeInfo.ModelRoleResourceVersion.V2017P2R02;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Both keys are removed without any check, and every other property of the role stays
            // as it was.
            json.Remove("Name");
            json.Remove("Description");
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
