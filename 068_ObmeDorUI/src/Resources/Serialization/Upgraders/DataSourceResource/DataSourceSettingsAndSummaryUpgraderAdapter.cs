/*
 * Adapts a data source settings upgrader to the JSON upgrade pipeline, taking its version range
 * from the wrapped upgrader and running it over up to three settings arrays. Upgrade reads the
 * concrete data source class name from TypeProperties. Only if the wrapped upgrader accepts that
 * name does it rewrite the main settings array, then each saved summary array that is present.
 * Here each settings array sits two objects deep, at Settings.Settings.$values, one level deeper
 * than in the legacy adapter. Downgrade is not supported.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource
{
    using System;
    using GarmeFen.Core.Resources;
    using Pelvazo.Collections;
    using Pelvazo.Serialization;

    public class DataSourceSettingsAndSummaryUpgraderAdapter : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Decides which data source classes are affected and performs the rewrite; the adapter
        /// only finds the arrays and hands them over.
        /// </summary>
        private readonly IDataSourceSettingsAndSummaryUpgrader dataSourceSettingsUpgrader;

        public DataSourceSettingsAndSummaryUpgraderAdapter(IDataSourceSettingsAndSummaryUpgrader legacyDataSourceSettingsUpgrader)
        {
            this.dataSourceSettingsUpgrader = legacyDataSourceSettingsUpgrader;
        }

        public Version FromVersion => this.dataSourceSettingsUpgrader.FromVersion;
        public Version ToVersion => this.dataSourceSettingsUpgrader.ToVersion;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The adapter's own CanUpgrade matches the outer serialized type. This second test
            // selects by the concrete data source class named inside that object, so both must
            // match before anything changes.
            var dataSourceClass = json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName");
            if (this.dataSourceSettingsUpgrader.CanUpgrade(dataSourceClass))
            {
                // Unlike the two summaries below, this path has no null guard, so every matching
                // data source must carry the full Settings.Settings.$values nesting.
                var settingValues = json.ValueAs<JsonObject>("Settings").ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");
                this.dataSourceSettingsUpgrader.Upgrade(settingValues);

                // SafeValueAs with ?. lets a data source with no saved summary skip this step.
                // Only the outer summary key may be missing; the inner Settings levels are read
                // directly.
                var lastRefreshSourceSchemaSettingSummaryValues = json.SafeValueAs<JsonObject>("LastRefreshSourceSchemaSettingSummary")?.ValueAs<JsonObject>("Settings").ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");
                if (lastRefreshSourceSchemaSettingSummaryValues != null)
                    this.dataSourceSettingsUpgrader.Upgrade(lastRefreshSourceSchemaSettingSummaryValues);

                var lastTestConnectionSettingSummaryValues = json.SafeValueAs<JsonObject>("LastTestConnectionSettingSummary")?.ValueAs<JsonObject>("Settings").ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");
                if (lastTestConnectionSettingSummaryValues != null)
                    this.dataSourceSettingsUpgrader.Upgrade(lastTestConnectionSettingSummaryValues);
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
