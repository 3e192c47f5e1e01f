/*
 * Plain data classes that Newtonsoft.Json fills from a data source's metadata JSON. A model holds
 * groups of setting descriptions plus a separate array of advanced settings, and each setting has
 * a key, a type, options and an optional sensitivity flag.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08
{
    internal class UDataSourceSettingGroup
    {
        public UDataSourceSettingMetadata[] Settings { get; set; }
    }

    internal class UDataSourceSettingOptions
    {
    }

    internal class UDataSourceSettingMetadata
    {
        public string Key { get; set; }

        public USettingType Type { get; set; }

        public UDataSourceSettingOptions Options { get; set; }

        /// <summary>
        /// Nullable, so a setting whose JSON has no flag reads as null rather than false.
        /// </summary>
        public bool? IsSensitive { get; set; }
    }

    internal class UDataSourceMetadataModel
    {
        public UDataSourceSettingGroup[] SettingGroups { get; set; }
        public UDataSourceSettingMetadata[] AdvancedSettings { get; set; }
    }
}
