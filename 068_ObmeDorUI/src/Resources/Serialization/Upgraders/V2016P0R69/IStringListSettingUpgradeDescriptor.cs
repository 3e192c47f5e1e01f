/*
 * Describes which string list settings of a data source type are upgraded between two versions.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R69
{
    public interface IStringListSettingUpgradeDescriptor
    {
        IEnumerable<string> SettingsToUpgrade { get; }
        string DataSourceTypeName { get; }
        global::System.Version FromVersion { get; }
        global::System.Version ToVersion { get; }
    }
}
