/*
 * Moves a serialized table or query loader from pipeline resource version V2022P1 to V2022P2 by
 * writing four partition keys with fixed defaults, and reverses the step by removing the same four
 * keys. CanUpgrade limits the step to the two loader class names. Upgrade assigns through the
 * indexer, so any values already under those keys are overwritten rather than kept.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P2
{
    public class FromV2022P1AddDefaultPartitionConfigurationUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2022P1;
        public Version ToVersion => PipelineResourceVersion.V2022P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["PartitionPeriod"] = "Month";
            json["ActivePartitions"] = 4;
            json["PartitionEnabled"] = false;
            json["PartitionColumnName"] = string.Empty;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                   || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }

        /// <summary>
        /// Removes exactly the keys that Upgrade writes, so the loader's other properties are left
        /// as they were.
        /// </summary>
        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json.Remove("PartitionPeriod");
            json.Remove("ActivePartitions");
            json.Remove("PartitionEnabled");
            json.Remove("PartitionColumnName");
        }
    }
}
