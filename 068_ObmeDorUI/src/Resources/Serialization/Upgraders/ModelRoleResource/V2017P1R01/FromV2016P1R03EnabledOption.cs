/*
 * Sets IsEnabled to true on serialized SRole JSON as a model role resource moves from V2016P1R03
 * to V2017P1R01.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P1R01
{
    public class FromV2016P1R03EnabledOption : IJObjectUpgrader
    {
        public Version FromVersion => TypeInfo.ModelRoleResourceVersion.V2016P1R03;

        public Version ToVersion => TypeInfo.ModelRoleResourceVersion.V2017P1R01;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["IsEnabled"] = true;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Only this exact assembly-qualified string returns true; any other spelling,
            // including a different assembly suffix, returns false.
            return qualifiedClassName == "ObmeDor.SerializationModel.SRole, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
