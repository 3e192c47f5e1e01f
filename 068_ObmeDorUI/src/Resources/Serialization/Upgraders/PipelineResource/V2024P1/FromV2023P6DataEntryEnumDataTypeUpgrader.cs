/*
 * Removes the Enum category from data entry loader columns when moving from V2023P6 to V2024P1.
 * Upgrade walks the Columns $values array and rewrites each DataType whose category is Enum into a
 * plain String or Integer type, dropping EnumDetails. Downgrade changes nothing, and it throws
 * NotImplementedException when any column still has the Enum category.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P1
{
    public class FromV2023P6DataEntryEnumDataTypeUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2023P6;
        public Version ToVersion => PipelineResourceVersion.V2024P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            foreach (var column in json
                         .ValueAs<JsonObject>("Columns")
                         .ValueAs<JsonArray>("$values")
                         .Cast<JsonObject>())
            {
                var dataType = column.ValueAs<JsonObject>("DataType");
                var dataTypeCategory = dataType.ValueAs<string>("DataType");
                if (dataTypeCategory == "Enum")
                {
                    var enumDataType = dataType.ValueAs<JsonObject>("EnumDetails").ValueAs<string>("EnumType");
                    // An enum whose EnumType is String becomes String with Length 450, overwriting
                    // any earlier Length. Any other EnumType value becomes Integer and keeps its
                    // existing Length.
                    if (enumDataType == "String")
                    {
                        dataType["DataType"] = "String";
                        dataType["Length"] = 450;
                    }
                    else
                    {
                        dataType["DataType"] = "Integer";
                    }

                    // EnumDetails is removed only from converted columns, and columns of other
                    // categories are left exactly as they were.
                    dataType.Remove("EnumDetails");
                }
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataEntryLoader, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var columns = json.ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values").Values<JsonObject>();
            if (columns.Any(c => c.ValueAs<JsonObject>("DataType").ValueAs<string>("DataType") == "Enum"))
            {
                throw new NotImplementedException("Downgrade of data entry enum columns not supported");
            }
        }
    }
}
