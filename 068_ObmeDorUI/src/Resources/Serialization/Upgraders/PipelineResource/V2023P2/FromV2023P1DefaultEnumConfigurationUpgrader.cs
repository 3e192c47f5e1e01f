/*
 * Adds a default EnumConfiguration object to serialized pipelines moving from V2023P1 to V2023P2,
 * and removes it on downgrade. The nested object carries its own $type, so it is tagged as
 * SEnumConfiguration with Enabled set to false.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P2
{
    public class FromV2023P1DefaultEnumConfigurationUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2023P1;
        public Version ToVersion => PipelineResourceVersion.V2023P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // An existing EnumConfiguration is kept as it is, and only a missing key receives the
            // disabled default.
            if (!json.ContainsKey("EnumConfiguration"))
            {
                json["EnumConfiguration"] = new JsonObject
                {
                    ["$type"] = "ObmeDor.SerializationModel.SEnumConfiguration, ObmeDor.SerializationModel",
                    ["Enabled"] = false
                };
            }
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json.Remove("EnumConfiguration");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Matches SPipeline objects only, not the loader classes.
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }
    }
}
