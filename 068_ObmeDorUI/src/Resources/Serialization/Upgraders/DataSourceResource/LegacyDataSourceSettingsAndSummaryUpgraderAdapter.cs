/*
 * Adapts a legacy data source settings upgrader to the JSON upgrade pipeline, taking its version
 * range from the wrapped upgrader and running it over up to three settings arrays. Upgrade reads
 * the concrete data source class name from TypeProperties. When the wrapped upgrader accepts it,
 * Upgrade rewrites the main Settings.$values array and then each saved summary array that exists.
 * In this layout the arrays sit one level under Settings, not under the doubled Settings.Settings
 * nesting. Downgrade is not supported.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource
{
    using System;
    using GarmeFen.Core.Resources;
    using Pelvazo.Collections;
    using Pelvazo.Serialization;

    public class LegacyDataSourceSettingsAndSummaryUpgraderAdapter : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private readonly ILegacyDataSourceSettingsAndSummaryUpgrader legacyDataSourceSettingsUpgrader;
        
        public LegacyDataSourceSettingsAndSummaryUpgraderAdapter(ILegacyDataSourceSettingsAndSummaryUpgrader legacyDataSourceSettingsUpgrader)
        {
            this.legacyDataSourceSettingsUpgrader = legacyDataSourceSettingsUpgrader;
        }

        public Version FromVersion => this.legacyDataSourceSettingsUpgrader.FromVersion;
        public Version ToVersion => this.legacyDataSourceSettingsUpgrader.ToVersion;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var dataSourceClass = json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName");
            // Both tests must match: this one selects by the concrete data source class, while the
            // adapter's CanUpgrade matches the outer serialized type.
            if (this.legacyDataSourceSettingsUpgrader.CanUpgrade(dataSourceClass))
            {
                // The main settings path is read without null guards, so every matching data
                // source must have Settings.$values.
                var settingValues = json.ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");
                this.legacyDataSourceSettingsUpgrader.Upgrade(settingValues);

                // Only the summary key itself is optional, through SafeValueAs and ?.; if it
                // exists, its Settings.$values path must exist too.
                var lastRefreshSourceSchemaSettingSummaryValues = json.SafeValueAs<JsonObject>("LastRefreshSourceSchemaSettingSummary")?.ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");
                if (lastRefreshSourceSchemaSettingSummaryValues != null)
                    this.legacyDataSourceSettingsUpgrader.Upgrade(lastRefreshSourceSchemaSettingSummaryValues);

                var lastTestConnectionSettingSummaryValues = json.SafeValueAs<JsonObject>("LastTestConnectionSettingSummary")?.ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");
                if (lastTestConnectionSettingSummaryValues != null)
                    this.legacyDataSourceSettingsUpgrader.Upgrade(lastTestConnectionSettingSummaryValues);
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
