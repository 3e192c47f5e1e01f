/*
 * Handles two serialized classes in the V2024P2 to V2024P3 step and picks the change by the
 * object's $type string. Table loaders gain CaptureSourceDeletes set to false. Source table
 * schemas gain a SourceDeleteSupportSnapshot object holding two empty STableId lists,
 * SupportedTables and UnsupportedTables. Downgrade removes the same key for the same type, and
 * query loaders are not matched.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P3
{
    public class FromV2024P2AddCaptureSourceDeletesUpgrader : IJObjectUpgrader
    {
        /// <summary>
        /// Both constants are used by CanUpgrade and by the $type branches, so the predicate and
        /// the branches test the same names.
        /// </summary>
        private const string TableLoaderType = "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel";
        private const string SourceTableSchemaType = "ObmeDor.SerializationModel.SDataSupplierSourceTableSchema, ObmeDor.SerializationModel";
        public Version FromVersion => PipelineResourceVersion.V2024P2;
        public Version ToVersion => PipelineResourceVersion.V2024P3;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // When $type is not a string, the as cast yields null and neither branch runs.
            var type = json["$type"] as string;
            if (type == TableLoaderType)
            {
                json["CaptureSourceDeletes"] = false;
            }
            else if (type == SourceTableSchemaType)
            {
                // Each inner list carries its own generic List $type and an empty $values array,
                // so the snapshot starts with zero supported and zero unsupported tables.
                json["SourceDeleteSupportSnapshot"] = new JsonObject
                {
                    ["$type"] = "ObmeDor.SerializationModel.SSupportedSourceDeleteTables, ObmeDor.SerializationModel",
                    ["SupportedTables"] = new JsonObject
                    {
                        ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.STableId, ObmeDor.SerializationModel]], mscorlib",
                        ["$values"] = new JsonArray()
                    },
                    ["UnsupportedTables"] = new JsonObject
                    {
                        ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.STableId, ObmeDor.SerializationModel]], mscorlib",
                        ["$values"] = new JsonArray()
                    }
                };
            }
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var type = json["$type"] as string;
            if (type == TableLoaderType)
            {
                json.Remove("CaptureSourceDeletes");
            }
            else if (type == SourceTableSchemaType)
            {
                json.Remove("SourceDeleteSupportSnapshot");
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == TableLoaderType
                   || qualifiedClassName == SourceTableSchemaType;
        }
    }
}
