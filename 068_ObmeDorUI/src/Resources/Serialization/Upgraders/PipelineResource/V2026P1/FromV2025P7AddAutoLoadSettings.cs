/*
 * Moves a serialized table loader or query loader from V2025P7 to V2026P1 by adding an
 * AutoLoadSettings object, and moves it back by removing that object.
 * CreateDefaultAutoLoadSettings supplies the default object: no created or modified date column
 * names, HasDeletes set to false and a null ActiveDataRange, which the V2026P2 transform later
 * fills in.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P1
{

    public class FromV2025P7AddAutoLoadSettings : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2025P7;
        public Version ToVersion => PipelineResourceVersion.V2026P1;


        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["AutoLoadSettings"] = CreateDefaultAutoLoadSettings();
           
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {

            // Removal is guarded by a key check, so loaders without AutoLoadSettings pass through
            // unchanged.
            if (json.ContainsKey("AutoLoadSettings"))
            {
                json.Remove("AutoLoadSettings");
            }
        }

        /// <summary>
        /// A new object is built on each call, so no two loaders share one JSON node.
        /// </summary>
        static JsonObject CreateDefaultAutoLoadSettings()
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SAutoLoadSettings, ObmeDor.SerializationModel",
                ["CreatedDateColumnName"] = null,
                ["ModifiedDateColumnName"] = null,
                ["HasDeletes"] = false,
                ["ActiveDataRange"] = null
            };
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
