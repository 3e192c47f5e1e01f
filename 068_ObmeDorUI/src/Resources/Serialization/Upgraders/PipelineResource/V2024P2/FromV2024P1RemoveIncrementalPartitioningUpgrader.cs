/*
 * Removes PartitionIncrementalLoad from table and query loaders between V2024P1 and V2024P2,
 * taking away the key that the V2022P3 to V2022P4 step added.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P2
{
    public class FromV2024P1RemoveIncrementalPartitioningUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2024P1;
        public Version ToVersion => PipelineResourceVersion.V2024P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json.Remove("PartitionIncrementalLoad");
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Downgrade restores the key as false, whatever value it held before the upgrade
            // removed it.
            json["PartitionIncrementalLoad"] = false;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                   || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }
    }
}
