using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.Source;

/// <summary>
/// A loader's data source setting overrides (written from its callers: the loader state, the serialization converters
/// and the null data source). Immutable: ChangeSetting swaps the setting of the same key into a new instance, like
/// <see cref="DataSourceSettingCollectionExtensions.ChangeSetting"/> does for a full collection.
/// </summary>
public class DataSourceSettingOverrides : IDataSourceSettingOverrides
{
    public DataSourceSettingOverrides(IEnumerable<IDataSourceSetting> settings, Version version)
    {
        Settings = settings.ToList();
        Version = version;
    }

    public static DataSourceSettingOverrides None() => new(Array.Empty<IDataSourceSetting>(), new Version());

    public Version Version { get; }

    public IReadOnlyList<IDataSourceSetting> Settings { get; }

    public IDataSourceSettingOverrides ChangeSetting(IDataSourceSetting setting) =>
        new DataSourceSettingOverrides(Settings.Select(s => s.Key == setting.Key ? setting : s), Version);
}
