/*
 * Adjusts pipeline retry settings on serialized SDataSource objects from V2022P4 to V2022P5. Data
 * sources whose PackageId is one of four listed packages have retries forced on with 5 minutes and
 * 2 retries. For other sources, a setting that is enabled with exactly one retry is switched off
 * and its count raised to 2, and other settings are left alone. Downgrade makes no change.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P5
{
    public class FromV2022P4AdjustMinimumDataSourceRetryUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion
            => DataSourceResourceVersion.V2022P4;

        public Version ToVersion
            => DataSourceResourceVersion.V2022P5;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The listed packages get fixed values whatever was stored before, and the return
            // skips the general rule below.
            if (IsAccessSolutionDataSource(json))
            {
                json["PipelineRetriesEnabled"] = true;
                json["MinutesBetweenRetries"] = 5;
                json["NumberOfRetries"] = 2;
                return;
            }

            var enabled = json.ValueAs<bool>("PipelineRetriesEnabled");
            var retries = json.ValueAs<int>("NumberOfRetries");

            // Example: enabled true with 1 retry becomes enabled false with 2 retries, while true
            // with 3 retries, or false with 1, is left unchanged; MinutesBetweenRetries is not
            // touched here.
            if (enabled && retries == 1)
            {
                json["PipelineRetriesEnabled"] = false;
                json["NumberOfRetries"] = 2;
            }

            return;
        }

        private static bool IsAccessSolutionDataSource(JsonObject json)
        {
            // The comparison is exact and case-sensitive, so a package id that differs only in
            // case does not match.
            var packageId = json.ValueAs<string>("PackageId");

            return
            (
                packageId == "Pelvazo.DataSource.QuickBooksOnline" ||
                packageId == "Pelvazo.DataSource.Xero" ||
                packageId == "Pelvazo.DataSource.MYOB" ||
                packageId == "Pelvazo.DataSource.MYOBEssentials"
            );
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) { }
    }
}
