/*
 * Adds a BulkIncrementalPartitionConfiguration object to table and query loaders in the V2023P4 to
 * V2023P5 step, and removes it on downgrade. Its $type tags it as
 * SBulkIncrementalPartitionConfiguration. It starts inactive, with an empty column name, a Month
 * period and a threshold of 1.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P5
{
    public class FromV2023P4IncrementalBulkWithPartitionsUpgrader: IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2023P4;
        public Version ToVersion => PipelineResourceVersion.V2023P5;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The defaults are fixed and do not read the loader's top-level keys such as
            // PartitionPeriod or BulkLoadEmptyPartitionThreshold, so values stored there are not
            // carried into the new object.
            json["BulkIncrementalPartitionConfiguration"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SBulkIncrementalPartitionConfiguration, ObmeDor.SerializationModel",
                ["Active"] = false,
                ["PartitionColumnName"] = string.Empty,
                ["PartitionPeriod"] = "Month",
                ["BulkLoadEmptyPartitionThreshold"] = 1,
            };
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json.Remove("BulkIncrementalPartitionConfiguration");
        }
        
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                   || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }
    }
}
