/*
 * Converts each column in a serialized list of SDataEntryLoaderColumn from the SDataType shape to
 * the SDataEntryDataType shape between V2023P5 and V2023P6, and back. The json passed in is the
 * list object itself, so its $values array holds the columns. Each column's DataType object is
 * replaced by a new object built from the old type name and Length, using a pair of string maps.
 * Those maps throw ArgumentOutOfRangeException for any name they do not list; the exception ends
 * the loop and leaves the earlier columns already converted.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P6
{
    public class FromV2023P5UseDataEntrySpecificDataType : IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2023P5;
        public Version ToVersion => PipelineResourceVersion.V2023P6;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var columns = (json["$values"] as JsonArray).Values<JsonObject>();
            foreach (var column in columns)
            {
                var dataType = column.ValueAs<JsonObject>("DataType");
                // The DataType object is rebuilt rather than edited, so any keys of the old object
                // other than the type name and Length are dropped.
                column["DataType"] = UpgradeDataType(dataType);
            }
        }

        /// <summary>
        /// Builds the new DataType by mapping PrimitiveType onto DataType and copying Length
        /// through int?, so a null Length stays null.
        /// </summary>
        private static JsonObject UpgradeDataType(JsonObject oldDataType)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataEntryDataType, ObmeDor.SerializationModel",
                ["DataType"] = SPrimitiveTypeToSDataEntryPrimitiveDataType(oldDataType.ValueAs<string>("PrimitiveType")),
                ["Length"] = oldDataType.ValueAs<int?>("Length")
            };
        }

        /// <summary>
        /// Five names map to themselves, while DateTime becomes Date and Binary becomes Integer.
        /// For example, a DateTime column upgrades to Date and later downgrades as Date, not as
        /// DateTime.
        /// </summary>
        private static string SPrimitiveTypeToSDataEntryPrimitiveDataType(string sPrimitiveType)
        {
            switch (sPrimitiveType)
            {
                case "Boolean":
                    return "Boolean";
                case "Integer":
                    return "Integer";
                case "Numeric":
                    return "Numeric";
                case "String":
                    return "String";
                case "Date":
                    return "Date";
                case "DateTime":
                    return "Date";
                case "Binary":
                    return "Integer";
                default:
                    // Any other name, including null, reaches this branch and throws.
                    throw new ArgumentOutOfRangeException(nameof(sPrimitiveType));
            }
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var columns = (json["$values"] as JsonArray).Values<JsonObject>();
            foreach (var column in columns)
            {
                var dataType = column.ValueAs<JsonObject>("DataType");
                column["DataType"] = DowngradeDataType(dataType);
            }
        }

        /// <summary>
        /// Mirrors UpgradeDataType: it reads DataType, maps it back onto PrimitiveType and tags the
        /// result with the SDataType $type.
        /// </summary>
        private static JsonObject DowngradeDataType(JsonObject oldDataType)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataType, ObmeDor.SerializationModel",
                ["PrimitiveType"] = SDataEntryPrimitiveDataTypeToSPrimitiveType(oldDataType.ValueAs<string>("DataType")),
                ["Length"] = oldDataType.ValueAs<int?>("Length")
            };
        }

        /// <summary>
        /// Accepts exactly the five names that UpgradeDataType can produce, and throws for any
        /// other value.
        /// </summary>
        private static string SDataEntryPrimitiveDataTypeToSPrimitiveType(string sDataEntryPrimitiveDataType)
        {
            switch (sDataEntryPrimitiveDataType)
            {
                case "Boolean":
                    return "Boolean";
                case "Integer":
                    return "Integer";
                case "Numeric":
                    return "Numeric";
                case "String":
                    return "String";
                case "Date":
                    return "Date";
                default:
                    throw new ArgumentOutOfRangeException(nameof(sDataEntryPrimitiveDataType));
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Matches the generic list of SDataEntryLoaderColumn by its assembly-qualified name,
            // not a loader class.
            return qualifiedClassName == "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SDataEntryLoaderColumn, ObmeDor.SerializationModel]], mscorlib";
        }
    }
}
