/*
 * Moves a serialized SDataSupplierSourceTableSchema object from V2024P5 to V2024P6 by deleting its
 * SourceDeleteSupportSnapshot, and from V2024P6 back by adding a snapshot again. The two
 * directions are not symmetric: the table lists of the deleted snapshot are not carried forward,
 * so Downgrade can only rebuild the snapshot with empty SupportedTables and UnsupportedTables
 * lists.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P6
{
    public class FromV2024P5RemoveSourceDeleteSupportSnapshot : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2024P5;
        public Version ToVersion => PipelineResourceVersion.V2024P6;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json.Remove("SourceDeleteSupportSnapshot");
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Both lists use the same STableId list wrapper with an empty "$values" array, so a
            // downgraded schema holds no table id in either list.
            json["SourceDeleteSupportSnapshot"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SSupportedSourceDeleteTables, ObmeDor.SerializationModel",
                ["SupportedTables"] = new JsonObject
                {
                    ["$type"] = $"System.Collections.Generic.List`1[[ObmeDor.SerializationModel.STableId, ObmeDor.SerializationModel]], mscorlib",
                    ["$values"] = new JsonArray()
                },
                ["UnsupportedTables"] = new JsonObject
                {
                    ["$type"] = $"System.Collections.Generic.List`1[[ObmeDor.SerializationModel.STableId, ObmeDor.SerializationModel]], mscorlib",
                    ["$values"] = new JsonArray()
                }
            };
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSupplierSourceTableSchema, ObmeDor.SerializationModel";
        }
    }
}
