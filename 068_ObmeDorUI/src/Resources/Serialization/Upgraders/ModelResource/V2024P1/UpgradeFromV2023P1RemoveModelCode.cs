/*
 * Drops the Code key from serialized models on the way to V2024P1. Downgrade restores it as an
 * empty string only when it is missing, so either direction can run twice without further change.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2024P1
{
    using System;
    using GarmeFen.Core.Resources;
    using Pelvazo.Serialization;
    using ObmeDor.UI.Resources.TypeInfo;

    public class UpgradeFromV2023P1RemoveModelCode : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2023P1;
        public Version ToVersion => ModelResourceVersion.V2024P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            if(json.ContainsKey("Code")) json.Remove("Code");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SModel, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Upgrade does not keep the removed value anywhere, so only an empty placeholder can
            // be put back.
            if (!json.ContainsKey("Code")) json["Code"] = string.Empty;
        }
    }
}
