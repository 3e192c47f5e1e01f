using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.Source;

/// <summary>
/// A loader's overrides of its data source's settings, with the version of the settings metadata
/// they were made against (what the converters and the loader state build). ChangeSetting replaces
/// the setting of the same key and keeps the version; a key not overridden yet is not added (the
/// loader state adds it itself).
/// </summary>
public class DataSourceSettingOverrides : IDataSourceSettingOverrides
{
    public DataSourceSettingOverrides(IEnumerable<IDataSourceSetting> settings, Version version)
    {
        Settings = settings.ToList();
        Version = version;
    }

    /// <summary>
    /// No overrides (version 0.0, so it still saves and parses).
    /// </summary>
    public static DataSourceSettingOverrides None() => new DataSourceSettingOverrides(Array.Empty<IDataSourceSetting>(), new Version());

    public Version Version { get; }

    public IReadOnlyList<IDataSourceSetting> Settings { get; }

    public IDataSourceSettingOverrides ChangeSetting(IDataSourceSetting setting)
        => new DataSourceSettingOverrides(Settings.Select(s => s.Key == setting.Key ? setting : s), Version);
}
