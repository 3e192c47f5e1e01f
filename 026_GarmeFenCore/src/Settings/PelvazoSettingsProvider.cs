namespace GarmeFen.Core.Settings
{
    public class SettingsPersistedEventArgs : System.EventArgs
    {
        public SettingsPersistedEventArgs(System.Collections.Generic.IEnumerable<string> changedSettings)
        {
            ChangedSettings = changedSettings;
        }

        public System.Collections.Generic.IEnumerable<string> ChangedSettings { get; private set; }
    }

    public sealed class PelvazoSettingsProvider : SqlSettingsProvider
    {
        /// <summary>
        /// Names the "GarmeFen" settings set, stored in the Config table with ConfigKey as the key
        /// column and ConfigValue as the value column.
        /// </summary>
        public PelvazoSettingsProvider()
            : base("GarmeFen", new SettingsTableSchema(TableName, "ConfigKey", ValueColumnName))
        {
        }

        /// <summary>
        /// Public so other code can refer to the same table and value column without repeating the
        /// literals.
        /// </summary>
        public static readonly string TableName = "Config";
        public static readonly string ValueColumnName = "ConfigValue";
    }
}
