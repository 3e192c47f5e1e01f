/*
 * Moves a serialized table loader or query loader from V2026P1 to V2026P2 by giving a null
 * ActiveDataRange inside AutoLoadSettings the value "AllActive". A value that is already set is
 * kept.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P2
{

    public class FromV2026P1DefaultForNullActiveDataRange : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2026P1;
        public Version ToVersion => PipelineResourceVersion.V2026P2;


        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The type pattern skips loaders whose AutoLoadSettings is null or not an object. A
            // loader that the V2026P1 transform has just upgraded has a null ActiveDataRange, so
            // it ends up with "AllActive".
            if (json["AutoLoadSettings"] is JsonObject autoLoadSettings)
            {
                if (autoLoadSettings["ActiveDataRange"] == null)
                {
                    autoLoadSettings["ActiveDataRange"] = "AllActive";
                }
            }


        }

        /// <summary>
        /// Downgrade makes no change, so a filled-in ActiveDataRange stays after the object goes
        /// back to V2026P1.
        /// </summary>
        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            if (
                qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel" 

                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }



    }
}
