/*
 * Gives table and query loaders a BulkLoadEmptyPartitionThreshold of 1 in the V2023P0 to V2023P1
 * step, and drops that key on the way back. The value is written unconditionally and replaces
 * whatever the key held.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P1
{
    public class FromV2023P0DefaultBulkLoadEmptyPartitionThreshold : IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2023P0;
        public Version ToVersion => PipelineResourceVersion.V2023P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["BulkLoadEmptyPartitionThreshold"] = 1;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Removing the key restores the V2023P0 shape, and any threshold set after the upgrade
            // is lost.
            json.Remove("BulkLoadEmptyPartitionThreshold");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                   || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }
    }
}
