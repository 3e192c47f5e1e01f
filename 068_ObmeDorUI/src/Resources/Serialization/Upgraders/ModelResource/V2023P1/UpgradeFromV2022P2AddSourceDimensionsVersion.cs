/*
 * Adds SourceDimensionsVersion to serialized models on the way to V2023P1, always setting it to 0
 * through the indexer, which overwrites any earlier value. Downgrade removes the key if present.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2023P1
{
    using System;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    public class UpgradeFromV2022P2AddSourceDimensionsVersion : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2022P2;
        public Version ToVersion => ModelResourceVersion.V2023P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["SourceDimensionsVersion"] = 0;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SModel, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            if (json.ContainsKey("SourceDimensionsVersion")) json.Remove("SourceDimensionsVersion");
        }
    }
}
