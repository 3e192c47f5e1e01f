/*
 * Moves a serialized SOpenAIConfiguration object from V2024P6 to V2024P7 by splitting its query
 * settings into an advanced mode and a simple mode, and moves it back by merging them again.
 * Upgrade wraps the existing Query and ParameterColumns in AdvancedQuery, sets QueryType to
 * "Advanced" and adds a SimpleQuery with default values. Downgrade copies the two fields back to
 * the top level and removes the three mode keys, so nothing held in SimpleQuery or SystemPrompt is
 * kept.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P7
{
    public class FromV2024P6AddOpenAIQueryModes : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2024P6;
        public Version ToVersion => PipelineResourceVersion.V2024P7;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["QueryType"] = "Advanced";
            // The old top-level values are read here, before the removals at the end of the
            // method, so those removals must stay after this object is built.
            json["AdvancedQuery"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SOpenAIAdvancedQueryConfiguration, ObmeDor.SerializationModel",
                ["SystemPrompt"] = string.Empty,
                ["Query"] = json["Query"],
                ["ParameterColumns"] = json["ParameterColumns"],
            };
            json["SimpleQuery"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SOpenAISimpleQueryConfiguration, ObmeDor.SerializationModel",
                ["Question"] = string.Empty,
                ["Parameter"] = null,
                ["OutputDataType"] = new JsonObject
                {
                    ["$type"] = "ObmeDor.SerializationModel.SDataType, ObmeDor.SerializationModel",
                    ["PrimitiveType"] = "String",
                    ["Length"] = 450,
                    ["TimeZoneId"] = null,
                }
            };
            json.Remove("Query");
            json.Remove("ParameterColumns");
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["Query"] = json.ValueAs<JsonObject>("AdvancedQuery")["Query"];
            json["ParameterColumns"] = json.ValueAs<JsonObject>("AdvancedQuery")["ParameterColumns"];
            json.Remove("QueryType");
            json.Remove("AdvancedQuery");
            json.Remove("SimpleQuery");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SOpenAIConfiguration, ObmeDor.SerializationModel";
        }
    }
}
