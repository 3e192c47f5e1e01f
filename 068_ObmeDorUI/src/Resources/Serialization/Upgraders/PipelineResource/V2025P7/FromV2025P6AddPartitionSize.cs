/*
 * Moves serialized bulk incremental partition configurations and table or query loaders from
 * V2025P6 to V2025P7 by adding PartitionSize with the value 1, and moves them back by removing
 * that field.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P7
{

    public class FromV2025P6AddPartitionSize : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2025P6;
        public Version ToVersion => PipelineResourceVersion.V2025P7;


        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
          
            // Each of the three matched types gets the same default of 1, without reading anything
            // else from the object.
            json["PartitionSize"] = 1;
               
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {

            if (json.ContainsKey("PartitionSize"))
            {
                json.Remove("PartitionSize");
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // This accepts three exact type strings, one more than the StartOfYear transform. That
            // transform reaches the partition configuration through its loader.
            if (qualifiedClassName == "ObmeDor.SerializationModel.SBulkIncrementalPartitionConfiguration, ObmeDor.SerializationModel"
                || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel" 

                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }



    }
}
