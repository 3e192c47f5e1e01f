/*
 * Adds an Optional flag set to false on serialized pipeline columns when they move from V2019P4 to
 * V2020P1. Columns saved before the flag existed therefore read as not optional.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.CommonPipelineDefinitionResource.V2020P1
{
    public class FromV2019P4AddColumnOptionalUpgrader : IJObjectUpgrader
    {
        public Version FromVersion  => CommonPipelineDefinitionResourceVersion.V2019P4;
        
        public Version ToVersion => CommonPipelineDefinitionResourceVersion.V2020P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Assigning overwrites an Optional value if one is already present.
            json["Optional"] = false;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SCommonPipelineColumn, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
