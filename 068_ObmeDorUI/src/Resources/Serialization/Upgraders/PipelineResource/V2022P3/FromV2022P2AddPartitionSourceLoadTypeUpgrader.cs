/*
 * Replaces the boolean PartitionEnabled on table and query loaders with a SourceLoadType string
 * when moving from V2022P2 to V2022P3, and maps it back on downgrade. Upgrade writes "Partitioned"
 * only when the flag is true, and it removes the flag whether it was true or false.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P3
{
    public class FromV2022P2AddPartitionSourceLoadTypeUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2022P2;
        public Version ToVersion => PipelineResourceVersion.V2022P3;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            if (json.ValueAs<bool>("PartitionEnabled"))
            {
                json["SourceLoadType"] = "Partitioned";
            }

            // When the flag is false, SourceLoadType is left exactly as it was.
            json.Remove("PartitionEnabled");
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // If the SourceLoadType text does not parse as an SSourceLoadType member, no
            // PartitionEnabled key is written and the object stays unchanged.
            if (Enum.TryParse(json.ValueAs<string>("SourceLoadType"), out SSourceLoadType sourceLoadType))
            {
                if (sourceLoadType == SSourceLoadType.Partitioned)
                {
                    json.Add("PartitionEnabled", true);
                    // A Partitioned load splits into PartitionEnabled true plus FullRefresh, so
                    // the two V2022P2 fields together carry what the single enum held.
                    json["SourceLoadType"] = "FullRefresh";
                }
                else
                {
                    json.Add("PartitionEnabled", false);
                }
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                   || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }
    }
}
