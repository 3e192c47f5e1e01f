/*
 * Adds a newly generated identifier to serialized pipeline column objects when they move from
 * V2018P1 to V2019P1. CanUpgrade accepts only the column class name. Upgrade writes the injected
 * generator's GUID, as a string, into the Id property.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.CommonPipelineDefinitionResource.V2019P1
{
    public class FromV2018P1AddColumnIdUpgrader : IJObjectUpgrader
    {
        private readonly IGuidGenerator guidGenerator;
        
        public FromV2018P1AddColumnIdUpgrader(IGuidGenerator guidGenerator)
        {
            this.guidGenerator = guidGenerator;
        }

        public Version FromVersion => CommonPipelineDefinitionResourceVersion.V2018P1;
        
        public Version ToVersion => CommonPipelineDefinitionResourceVersion.V2019P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Assigning through the indexer replaces any Id that is already there instead of
            // failing, so an existing identifier is not kept.
            json["Id"] = guidGenerator.NewGuid().ToString();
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
