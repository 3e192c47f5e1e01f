using System;
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.SerializationModels.DataSources
{
    /// <summary>
    /// A data source's setting overrides as saved: the settings' version and one <see cref="DataSourceSetting"/> per
    /// setting key, sorted by key (what <c>DataSourceSettingsCollectionConverter</c> writes and reads).
    /// </summary>
    public record DataSourceSettingsCollection
    {
        public Version Version { get; init; } = new Version(0, 0);

        public SortedDictionary<string, DataSourceSetting> Values { get; init; } = new();
    }
}
