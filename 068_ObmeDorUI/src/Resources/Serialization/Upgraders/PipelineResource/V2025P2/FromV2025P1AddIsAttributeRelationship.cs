/*
 * Moves a serialized SPipelineRelationship from V2025P1 to V2025P2 by adding
 * IsAttributeRelationship set to false, and moves it back by removing that field.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P2
{

    public class FromV2025P1AddIsAttributeRelationship : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2025P1;
        public Version ToVersion => PipelineResourceVersion.V2025P2;


        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
          
                json["IsAttributeRelationship"] = false;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The key check lets Downgrade run on objects that never got the field; those objects
            // are left unchanged.
            if (json.ContainsKey("IsAttributeRelationship") )
            {
                json.Remove("IsAttributeRelationship");
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipelineRelationship, ObmeDor.SerializationModel";
        }



    }
}
