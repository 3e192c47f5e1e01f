/*
 * Moves a serialized table loader or query loader from V2025P2 to V2025P3 by adding StartOfYear
 * with the value 0, and moves it back by removing that field. Each direction changes two objects,
 * the loader itself and its nested BulkIncrementalPartitionConfiguration, through the same static
 * helper.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P3
{

    public class FromV2025P2AddStartOfYear : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2025P2;
        public Version ToVersion => PipelineResourceVersion.V2025P3;

        
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {

            AddStartOfYear(json);
            // The nested configuration is fetched with ValueAs, so each matched loader is expected
            // to carry a BulkIncrementalPartitionConfiguration object.
            AddStartOfYear(json.ValueAs<JsonObject>("BulkIncrementalPartitionConfiguration"));
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            RemoveStartOfYearIfExists(json);
            RemoveStartOfYearIfExists(json.ValueAs<JsonObject>("BulkIncrementalPartitionConfiguration"));
        }

        private static void AddStartOfYear(JsonObject json)
        {
            json["StartOfYear"] = 0;
        }

        private static void RemoveStartOfYearIfExists(JsonObject json)
        {
            // Removal checks for the key first, so an object without StartOfYear passes through
            // unchanged.
            if (json.ContainsKey("StartOfYear"))
            {
                json.Remove("StartOfYear");
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            if (qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel" 
             || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel"  ) 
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
