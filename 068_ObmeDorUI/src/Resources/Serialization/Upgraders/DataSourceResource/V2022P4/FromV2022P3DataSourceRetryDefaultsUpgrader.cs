/*
 * Turns on pipeline retries with default settings for serialized SDataSource objects moving from
 * V2022P3 to V2022P4, and strips the three retry properties on downgrade.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P4
{
    public class FromV2022P3DataSourceRetryDefaultsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion
            => DataSourceResourceVersion.V2022P3;

        public Version ToVersion
            => DataSourceResourceVersion.V2022P4;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Any value other than true, including a missing or null one, counts as disabled, and
            // then all three properties are set; for example, false with 3 retries becomes true
            // with 5 minutes and 1 retry. When the value is already true, the stored minutes and
            // retries are kept.
            var enabled = json.SafeValueAs<bool?>("PipelineRetriesEnabled");
            if (enabled != true)
            {
                json["PipelineRetriesEnabled"] = true;
                json["MinutesBetweenRetries"] = 5;
                json["NumberOfRetries"] = 1;
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json.Remove("PipelineRetriesEnabled");
            json.Remove("MinutesBetweenRetries");
            json.Remove("NumberOfRetries");
        }
    }
}
