/*
 * Moves a serialized SSourceColumn from V2025P4 to V2025P5 by adding IsSystem, and moves it back
 * by removing that field. Each column upgraded here starts with IsSystem set to false.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P5
{

    public class FromV2025P4AddIsSystemToSourceColumns : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2025P4;
        public Version ToVersion => PipelineResourceVersion.V2025P5;


        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
          
            json["IsSystem"] = false;
               
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // With the presence check, columns that have no IsSystem field come through Downgrade
            // unchanged.
            if (json.ContainsKey("IsSystem") )
            {
                json.Remove("IsSystem");
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SSourceColumn, ObmeDor.SerializationModel";
        }



    }
}
