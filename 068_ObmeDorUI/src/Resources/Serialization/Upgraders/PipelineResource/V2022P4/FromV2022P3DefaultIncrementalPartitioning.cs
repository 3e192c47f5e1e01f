/*
 * Adds PartitionIncrementalLoad set to false on table and query loaders when moving from V2022P3
 * to V2022P4, and removes it when moving back. Assignment through the indexer overwrites any value
 * already present.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P4
{
    public class FromV2022P3DefaultIncrementalPartitioning : IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2022P3;
        public Version ToVersion => PipelineResourceVersion.V2022P4;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["PartitionIncrementalLoad"] = false;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Removing the key returns the loader to its V2022P3 shape and leaves every other key
            // untouched.
            json.Remove("PartitionIncrementalLoad");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                   || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }
    }
}
