/*
 * Moves a serialized SOpenAIConfiguration object from V2024P7 to V2024P8 by adding an
 * EncryptedSubscriptionKey field, and moves it back by removing that field.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P8
{
    public class FromV2024P7MoveOpenAISubscriptionKeyToResource : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2024P7;
        public Version ToVersion => PipelineResourceVersion.V2024P8;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Nothing is read from the old object, so each upgraded configuration gets the same
            // empty-string value.
            json["EncryptedSubscriptionKey"] = string.Empty;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json.Remove("EncryptedSubscriptionKey");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SOpenAIConfiguration, ObmeDor.SerializationModel";
        }
    }
}
