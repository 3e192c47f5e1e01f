/*
 * Adds an empty KnownSourceDimensions object to serialized SDataSource objects moving from V2022P5
 * to V2024P1, and removes it on downgrade. The new value holds a typed list of SSourceDimension
 * under SourceDimensions, in the $type/$values shape, next to an empty Metadata string.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2024P1
{
    public class FromV2022P5AddKnownSourceDimensionsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion
            => DataSourceResourceVersion.V2022P5;

        public Version ToVersion
            => DataSourceResourceVersion.V2024P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // A source that already has this key keeps its value, so existing dimensions are not
            // replaced.
            if (json.ContainsKey("KnownSourceDimensions") == true)
                return;

            // The list starts with no entries, and its $type names a generic List of
            // SSourceDimension.
            var sourceDimensions = new JsonObject
            {
                ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SSourceDimension, ObmeDor.SerializationModel]], mscorlib",
                ["$values"] = new JsonArray()
            };

            var knownSourceDimensions = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SKnownSourceDimensions, ObmeDor.SerializationModel",
                ["SourceDimensions"] = sourceDimensions,
                ["Metadata"] = ""
            };

            // Result: KnownSourceDimensions = {$type:SKnownSourceDimensions,
            // SourceDimensions:{$type:List, $values:[]}, Metadata:""}.
            json["KnownSourceDimensions"] = knownSourceDimensions;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            if (json.ContainsKey("KnownSourceDimensions"))
                json.Remove("KnownSourceDimensions");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }
    }
}
