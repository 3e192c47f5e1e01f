/*
 * Plugs the typed-properties upgrade into the JSON upgrade pipeline for serialized data sources.
 * Each adapter reports the version range of an injected settings reader. It accepts only the
 * SDataSource type name and runs the upgrade only when the data source's
 * TypeProperties.AssemblyQualifiedName equals the reader's DataSourceTypeName. The upgrade then
 * writes Settings into the same object. The dictionary and list adapters are alike except for
 * which upgrader they create. Downgrade always throws, so the step is one-way.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders
{
    using GarmeFen.Core.Resources;
    using Pelvazo.Serialization;

    /// <summary>
    /// Key and value pair produced by the settings provider. A null Value makes the upgrader leave
    /// that setting out.
    /// </summary>
    public class DataSourceSetting
    {
        public DataSourceSetting(string key, object value)
        {
            this.Key = key;
            this.Value = value;
        }

        public string Key { get; }

        public object Value { get; }
    }

    public class TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private readonly ITypedPropertiesDataSourceSettingsReader dataSourceSettingsUpgrader;

        public TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(ITypedPropertiesDataSourceSettingsReader dataSourceSettingsUpgrader)
        {
            this.dataSourceSettingsUpgrader = dataSourceSettingsUpgrader;
        }

        /// <summary>
        /// The version range comes straight from the reader, so each reader defines the step this
        /// adapter occupies.
        /// </summary>
        public global::System.Version FromVersion => this.dataSourceSettingsUpgrader.FromVersion;

        public global::System.Version ToVersion => this.dataSourceSettingsUpgrader.ToVersion;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Data sources of any other type pass through unchanged, because the type name must
            // match the reader's exactly.
            if (json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName") == this.dataSourceSettingsUpgrader.DataSourceTypeName)
            {
                // The reader is passed as the upgrader's settings provider, so it serves both as
                // type filter and as source of the settings. A new upgrader is created per
                // matching object.
                var upgrader = new TypedPropertiesToDictionaryDataSourceSettingsUpgrader(this.dataSourceSettingsUpgrader);

                // json is both source and target, so Settings is written onto the data source
                // object itself.
                upgrader.Upgrade(json, json, "Settings", logger);
            }
        }

        /// <summary>
        /// Only the exact SDataSource type string is accepted. Any other class name, including a
        /// different assembly qualification, is declined.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Always throws NotSupportedException, since the upgrade removes Properties and cannot
            // be reversed here.
            throw new global::System.NotSupportedException();
        }
    }

    public class TypedPropertiesToListDataSourceSettingsUpgraderAdapter : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private readonly ITypedPropertiesDataSourceSettingsReader dataSourceSettingsUpgrader;

        public TypedPropertiesToListDataSourceSettingsUpgraderAdapter(ITypedPropertiesDataSourceSettingsReader dataSourceSettingsUpgrader)
        {
            this.dataSourceSettingsUpgrader = dataSourceSettingsUpgrader;
        }

        public global::System.Version FromVersion => this.dataSourceSettingsUpgrader.FromVersion;

        public global::System.Version ToVersion => this.dataSourceSettingsUpgrader.ToVersion;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Same type-name filter as the dictionary adapter. Only the created upgrader differs,
            // yielding a list-of-pairs Settings shape.
            if (json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName") == this.dataSourceSettingsUpgrader.DataSourceTypeName)
            {
                var upgrader = new TypedPropertiesToListDataSourceSettingsUpgrader(this.dataSourceSettingsUpgrader);

                upgrader.Upgrade(json, json, "Settings", logger);
            }
        }

        /// <summary>
        /// Accepts only the exact SDataSource type string, as the dictionary adapter does.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Always throws NotSupportedException, so this step is one-way.
            throw new global::System.NotSupportedException();
        }
    }
}
