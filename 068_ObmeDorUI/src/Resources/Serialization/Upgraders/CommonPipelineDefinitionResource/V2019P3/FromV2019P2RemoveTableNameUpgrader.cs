/*
 * Drops the TableName property from serialized pipeline definitions when they move from V2019P2 to
 * V2019P3. Unlike the neighbouring column upgraders, CanUpgrade matches the pipeline definition
 * class, not the column class.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.CommonPipelineDefinitionResource.V2019P3
{
    public class FromV2019P2RemoveTableNameUpgrader : IJObjectUpgrader
    {
        public Version FromVersion  => CommonPipelineDefinitionResourceVersion.V2019P2;
        
        public Version ToVersion => CommonPipelineDefinitionResourceVersion.V2019P3;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The removed value is discarded and not moved into any other property.
            json.Remove("TableName");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SCommonPipelineDefinition, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
