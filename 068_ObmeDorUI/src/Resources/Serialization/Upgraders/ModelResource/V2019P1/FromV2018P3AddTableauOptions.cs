/*
 * Upgrades a serialized model by one version step, from FromVersion to ToVersion, by adding
 * Tableau options with a fixed default project name.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2019P1
{
    public class FromV2018P3AddTableauOptions : IJObjectUpgrader
    {
        public Version FromVersion => ModelResourceVersion.V2018P3P1;
        public Version ToVersion => ModelResourceVersion.V2019P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Assigning by key overwrites any TableauOptions entry already present, so running the
            // upgrade twice leaves the same result.
            json["TableauOptions"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.STableauOptions, ObmeDor.SerializationModel",
                ["ProjectName"] = "Default"
            };
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Only the serialized model class is upgraded, matched by its exact assembly-qualified
            // name.
            return qualifiedClassName == "ObmeDor.SerializationModel.SModel, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
