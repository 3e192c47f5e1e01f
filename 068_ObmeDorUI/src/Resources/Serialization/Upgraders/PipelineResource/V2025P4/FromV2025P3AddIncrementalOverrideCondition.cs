/*
 * Moves a serialized SSqlExpressionCalculation from V2025P3 to V2025P4 by adding
 * IncrementalOverrideCondition as an empty string, and moves it back by removing that field.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P4
{

    public class FromV2025P3AddIncrementalOverrideCondition : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2025P3;
        public Version ToVersion => PipelineResourceVersion.V2025P4;


        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["IncrementalOverrideCondition"] = string.Empty;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Removal happens only when the key is present, so calculations that lack it are left
            // as they are.
            if (json.ContainsKey("IncrementalOverrideCondition"))
            {
                json.Remove("IncrementalOverrideCondition");
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SSqlExpressionCalculation, ObmeDor.SerializationModel";
        }



    }
}
