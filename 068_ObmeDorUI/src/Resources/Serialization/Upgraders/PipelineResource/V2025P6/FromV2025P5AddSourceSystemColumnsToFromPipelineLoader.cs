/*
 * Moves a serialized SFromPipelineLoader from V2025P5 to V2025P6 by adding an empty
 * SourceSystemColumns list, and moves it back by removing that list.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P6
{

    public class FromV2025P5AddSourceSystemColumnsToFromPipelineLoader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2025P5;
        public Version ToVersion => PipelineResourceVersion.V2025P6;


        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
          
            // The list is written in wrapper form: the generic list type naming SColumnId plus an
            // empty "$values" array. Upgraded loaders therefore start with no source system
            // columns.
            json["SourceSystemColumns"] = new JsonObject
            {
                ["$type"] = $"System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SColumnId, ObmeDor.SerializationModel]], mscorlib",
                ["$values"] = new JsonArray()
            };
               
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            if (json.ContainsKey("SourceSystemColumns"))
            {
                json.Remove("SourceSystemColumns");
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromPipelineLoader, ObmeDor.SerializationModel";
        }



    }
}
