/*
 * Describes one settings rewrite: which keys to wrap, which data source type to match, and which
 * version step it performs.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public interface IDictionaryDataSourceSettingsReader
    {
        IEnumerable<string> SettingsToUpgrade { get; }

        string DataSourceTypeName { get; }

        global::System.Version FromVersion { get; }

        global::System.Version ToVersion { get; }
    }
}
