/*
 * Moves a serialized SDataEntryLoaderColumn from V2024P9 to V2025P1 by rewriting its nested
 * DataType object from the SDataEntryDataType shape to the SDataType shape, and moves it back the
 * same way. Upgrade and Downgrade only find that nested object and pass it to the static helpers,
 * which change it in place. On the way up, the inner DataType key becomes PrimitiveType, and the
 * two EnumDetails fields become the top-level keys ReferencedType and ReferencedPipeline. On the
 * way down, that mapping is reversed.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P1
{
    public class FromV2024P9RemoveDataEntryDataType : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2024P9;
        public Version ToVersion => PipelineResourceVersion.V2025P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The column's DataType is fetched with ValueAs rather than SafeValueAs, so each
            // matched column is expected to carry a DataType object.
            var dataTypeJson = json.ValueAs<JsonObject>("DataType");
            UpgradeDataType(dataTypeJson);
        }

        private static void UpgradeDataType(JsonObject json)
        {
            json["$type"] = "ObmeDor.SerializationModel.SDataType, ObmeDor.SerializationModel";
            json["PrimitiveType"] = json["DataType"];
            // SafeValueAs with the null-conditional index means a column without EnumDetails adds
            // no reference key. For example, {DataType: "String", EnumDetails: {EnumType: X}}
            // becomes {PrimitiveType: "String", ReferencedType: X}.
            var referencedType = json.SafeValueAs<JsonObject>("EnumDetails")?["EnumType"];
            if (referencedType != null)
            {
                json["ReferencedType"] = referencedType;
            }
            var referencedPipeline = json.SafeValueAs<JsonObject>("EnumDetails")?["EnumPipeline"];
            if (referencedPipeline != null)
            {
                json["ReferencedPipeline"] = referencedPipeline;
            }
            json.Remove("DataType");
            json.Remove("EnumDetails");
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var dataTypeJson = json.ValueAs<JsonObject>("DataType");
            DowngradeDataType(dataTypeJson);
        }

        private static void DowngradeDataType(JsonObject json)
        {
            json["$type"] = "ObmeDor.SerializationModel.SDataEntryDataType, ObmeDor.SerializationModel";
            json["DataType"] = json["PrimitiveType"];
            var referencedType = json["ReferencedType"];
            var referencedPipeline = json["ReferencedPipeline"];
            // EnumDetails is rebuilt only when at least one reference is set, so a plain primitive
            // type goes back without an EnumDetails object.
            if(referencedType != null || referencedPipeline != null)
            {
                json["EnumDetails"] = new JsonObject
                {
                    ["$type"] = "ObmeDor.SerializationModel.SDataEntryEnumDetails, ObmeDor.SerializationModel",
                    ["EnumPipeline"] = json["ReferencedPipeline"],
                    ["EnumType"] = json["ReferencedType"]
                };
            }
            json.Remove("PrimitiveType");
            json.Remove("ReferencedType");
            json.Remove("ReferencedPipeline");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataEntryLoaderColumn, ObmeDor.SerializationModel";
        }
    }
}
