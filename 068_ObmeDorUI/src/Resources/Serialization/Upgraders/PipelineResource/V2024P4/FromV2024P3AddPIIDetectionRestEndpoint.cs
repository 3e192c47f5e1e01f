/*
 * Moves a serialized SRestSettings object from pipeline-resource version V2024P3 to V2024P4 by
 * adding a PIIDetectionConfiguration section, and moves it back by removing that section.
 * CanUpgrade selects objects by an exact match on the assembly-qualified type string, and Upgrade
 * or Downgrade then edits that JSON object in place. Each Upgrade draws three GUIDs from the
 * injected generator: one for the "PII_" result table name and one for each of the two output
 * columns built by CreateDefaultOutputColumnConfiguration. Those columns use the same text,
 * "has_pii" or "redacted", as both display name and database name.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P4
{
    public class FromV2024P3AddPIIDetectionRestEndpoint : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Supplies the GUIDs that keep the result table name and the output column ids distinct
        /// for each upgraded settings object; only Upgrade uses it, and Downgrade does not.
        /// </summary>
        private readonly IGuidGenerator _guidGenerator;

        public FromV2024P3AddPIIDetectionRestEndpoint(IGuidGenerator guidGenerator)
        {
            _guidGenerator = guidGenerator;
        }

        public Version FromVersion => PipelineResourceVersion.V2024P3;
        public Version ToVersion => PipelineResourceVersion.V2024P4;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["PIIDetectionConfiguration"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SPIIDetectionConfiguration, ObmeDor.SerializationModel",
                ["ResultTableName"] = $"PII_{_guidGenerator.NewGuid()}",
                ["TextInputColumn"] = null,
                ["PIICategories"] = new JsonObject
                {
                    ["$type"] = $"System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SPIICategory, ObmeDor.SerializationModel]], mscorlib",
                    ["$values"] = new JsonArray()
                },
                ["HasPIIOutputColumn"] = CreateDefaultOutputColumnConfiguration("has_pii"),
                ["RedactedOutputColumn"] = CreateDefaultOutputColumnConfiguration("redacted"),
                ["LanguageServiceUrl"] = string.Empty,
                ["EncryptedSubscriptionKey"] = string.Empty,
            };
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json.Remove("PIIDetectionConfiguration");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SRestSettings, ObmeDor.SerializationModel";
        }

        private JsonObject CreateDefaultOutputColumnConfiguration(string name)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SRestOutputColumnConfiguration, ObmeDor.SerializationModel",
                ["OutputColumnId"] = new JsonObject
                {
                    ["$type"] = "ObmeDor.SerializationModel.SColumnId, ObmeDor.SerializationModel",
                    ["Value"] = _guidGenerator.NewGuid().ToString()
                },
                ["Name"] = new JsonObject
                {
                    ["$type"] = "ObmeDor.SerializationModel.SDatabaseObjectName, ObmeDor.SerializationModel",
                    ["Display"] = name,
                    ["Database"] = name,
                    ["ShouldUseDisplayForDatabase"] = true,
                }
            };
        }
    }
}
