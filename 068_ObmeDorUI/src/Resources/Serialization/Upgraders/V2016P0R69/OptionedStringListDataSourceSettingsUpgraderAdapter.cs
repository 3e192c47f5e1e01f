/*
 * Wraps a string-list upgrade descriptor as an IJObjectUpgrader for serialized SDataSource
 * objects, taking its version range from the descriptor. Upgrade acts only when the object's
 * recorded type name equals the descriptor's DataSourceTypeName. It then converts the listed
 * settings in the main Settings block and in the two stored setting summaries. Downgrade is not
 * supported and throws.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R69
{
    public class OptionedStringListDataSourceSettingsUpgraderAdapter : IJObjectUpgrader
    {
        public OptionedStringListDataSourceSettingsUpgraderAdapter(IStringListSettingUpgradeDescriptor dataSourceSettingsUpgrader)
        {
            _settingsProvider = dataSourceSettingsUpgrader;
        }

        public Version FromVersion
        {
            get { return _settingsProvider.FromVersion; }
        }
        public Version ToVersion
        {
            get { return _settingsProvider.ToVersion; }
        }


        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Data sources of any other type pass through with no change.
            if(json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName") != _settingsProvider.DataSourceTypeName)
            {
                return;
            }

            new OptionedStringListDataSourceSettingsUpgrader(_settingsProvider).Upgrade(json, "Settings");
            // Either summary may be missing; the inner upgrader returns early on a null object, so
            // each of the three calls stands alone.
            new OptionedStringListDataSourceSettingsUpgrader(_settingsProvider).
                Upgrade(json.SafeValueAs<JsonObject>("LastRefreshSourceSchemaSettingSummary"), "Settings");
            new OptionedStringListDataSourceSettingsUpgrader(_settingsProvider).
                Upgrade(json.SafeValueAs<JsonObject>("LastTestConnectionSettingSummary"), "Settings");


        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Exact string match, assembly name included, so only serialized SDataSource objects
            // are accepted.
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }
        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }

        private IStringListSettingUpgradeDescriptor _settingsProvider;
    }
}
