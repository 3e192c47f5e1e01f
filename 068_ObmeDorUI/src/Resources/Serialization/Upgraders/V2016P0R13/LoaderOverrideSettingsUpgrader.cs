/*
 * Serves as the base for the V2016P0R12 to V2016P0R13 step, which replaces ColumnName with
 * ColumnId in each loader override option. Upgrade walks OverrideSettings.Options.$values and asks
 * the subclass for an id for each column name, passing the whole loader JSON for lookups.
 * Subclasses choose the loader types through CanUpgrade.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R13
{
    public abstract class LoaderOverrideSettingsUpgrader : IJObjectUpgrader
    {
        protected abstract string GetColumnIdValue(string columnName, JsonObject loader);

        public Version FromVersion { get { return LegacyModellerVersion.V2016P0R12; } }
        public Version ToVersion { get { return LegacyModellerVersion.V2016P0R13; } }
        public abstract bool CanUpgrade(string qualifiedClassName);

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var loadOverrideSettingOptions = json.ValueAs<JsonObject>("OverrideSettings")
                .ValueAs<JsonObject>("Options").SafeValueAs<JsonArray>("$values");

            // When the options array is missing or empty, the JSON is left unchanged.
            if (loadOverrideSettingOptions is null || loadOverrideSettingOptions.None())
                return;

            foreach (JsonObject loadOverrideSettingOption in loadOverrideSettingOptions)
            {
                var columnName = loadOverrideSettingOption.SafeValueAs<string>("ColumnName");
                // When the subclass returns null, the name itself is kept: an option with
                // ColumnName "OrderDate" and no matching id becomes ColumnId "OrderDate".
                var columnId = GetColumnIdValue(columnName, json) ?? columnName;
                loadOverrideSettingOption.Remove("ColumnName");
                loadOverrideSettingOption["ColumnId"] = columnId;
            }
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotImplementedException();
    }
}
