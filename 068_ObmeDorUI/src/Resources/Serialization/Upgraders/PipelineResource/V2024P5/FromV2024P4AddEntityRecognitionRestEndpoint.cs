/*
 * Moves a serialized SRestSettings object from V2024P4 to V2024P5 by adding an
 * EntityRecognitionConfiguration section, and moves it back by removing that section. CanUpgrade
 * matches the exact assembly-qualified type string, and Upgrade and Downgrade edit the matched
 * JSON object in place. Each Upgrade uses the injected GUID generator once to build the result
 * table name, "NER_" followed by the GUID text, so each upgraded object gets its own table name.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P5
{
    public class FromV2024P4AddEntityRecognitionRestEndpoint : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private readonly IGuidGenerator _guidGenerator;

        public FromV2024P4AddEntityRecognitionRestEndpoint(IGuidGenerator guidGenerator)
        {
            _guidGenerator = guidGenerator;
        }

        public Version FromVersion => PipelineResourceVersion.V2024P4;
        public Version ToVersion => PipelineResourceVersion.V2024P5;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["EntityRecognitionConfiguration"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SEntityRecognitionConfiguration, ObmeDor.SerializationModel",
                ["ResultTableName"] = $"NER_{_guidGenerator.NewGuid()}",
                ["TextInputColumn"] = null,
                ["Entities"] = new JsonObject
                {
                    ["$type"] = $"System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SRecognisedEntity, ObmeDor.SerializationModel]], mscorlib",
                    ["$values"] = new JsonArray()
                },
                ["LanguageServiceUrl"] = string.Empty,
                ["EncryptedSubscriptionKey"] = string.Empty,
            };
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json.Remove("EntityRecognitionConfiguration");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SRestSettings, ObmeDor.SerializationModel";
        }
    }
}
