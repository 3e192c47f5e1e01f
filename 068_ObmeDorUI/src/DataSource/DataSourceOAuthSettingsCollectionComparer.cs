/*
 * Decides whether a data source's current settings still match the settings its OAuth token was
 * last authorized with. Only settings whose keys appear in both collections are compared, and the
 * stored token version must equal the settings' OAuth version. The value comparison over the given
 * keys is delegated to DataSourceSettingsCollectionComparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

[SingleInstance]
public class DataSourceOAuthSettingsCollectionComparer
{
    private DataSourceSettingsCollectionComparer dataSourceSettingsCollectionComparer;

    public DataSourceOAuthSettingsCollectionComparer(DataSourceSettingsCollectionComparer dataSourceSettingsCollectionComparer)
    {
        this.dataSourceSettingsCollectionComparer = dataSourceSettingsCollectionComparer;
    }

    /// <summary>
    /// Example: with settings {A,B} and last authorized {B,C}, settings1 is [B from settings] and
    /// settings2 is [B from lastAuthorized]. A and C are ignored. The result is true only if the
    /// versions match and the shared comparer accepts both lists for keys.
    /// </summary>
    public bool Equals(
        IDataSourceSettingCollection settings,
        IDataSourceSettingCollection lastAuthorizedSettings,
        Version tokenVersion,
        IEnumerable<string> keys,
        Version settingsOAuthVersion)
    {
        var settings1 = SettingsKeyIntersection(settings, lastAuthorizedSettings).ToList();
        var settings2 = SettingsKeyIntersection(lastAuthorizedSettings, settings).ToList();

        return settingsOAuthVersion == tokenVersion && dataSourceSettingsCollectionComparer.Equals(settings1, settings2, keys);
    }

    /// <summary>
    /// Intersect keeps elements of settings1, in order, whose key occurs in settings2, and yields
    /// at most one element per key.
    /// </summary>
    private static IEnumerable<IDataSourceSetting> SettingsKeyIntersection(IDataSourceSettingCollection settings1, IDataSourceSettingCollection settings2)
    {
        return settings1.Settings.Intersect(settings2.Settings, new SettingKeyComparer());
    }

    /// <summary>
    /// Matches settings by Key alone, so values do not affect which settings survive the
    /// intersection.
    /// </summary>
    private sealed class SettingKeyComparer : IEqualityComparer<IDataSourceSetting>
    {
        public bool Equals(IDataSourceSetting x, IDataSourceSetting y)
        {
            return x.Key == y.Key;
        }

        public int GetHashCode(IDataSourceSetting obj)
        {
            return obj.Key.GetHashCode();
        }
    }
}
