/*
 * Helpers over a setting collection: typed lookup, lookup that throws when the key is missing, and
 * replacing a setting by producing a new collection.
 */
using System.Linq;

namespace ObmeDor.Core.Source
{
    public static class DataSourceSettingCollectionExtensions
    {
        public static TSetting Get<TSetting>(this IDataSourceSettingCollection dataSourceSettings, string key)
            where TSetting : class, IDataSourceSetting
        {
            // The cast throws InvalidCastException when the stored setting is not a TSetting.
            return (TSetting) dataSourceSettings.GetSettingOrThrow(key);
        }

        public static IDataSourceSettingCollection ChangeSetting(this IDataSourceSettingCollection collection,
            IDataSourceSetting setting)
        {
            // Builds a new collection with the same version and leaves the original unchanged.
            // Only an existing key is replaced: a setting whose key is absent is not added.
            return new DataSourceSettingCollection(
                collection.Settings.Select(s => s.Key == setting.Key ? setting : s).ToList(), collection.Version);
        }

        public static IDataSourceSetting GetSettingOrThrow(
            this IDataSourceSettingCollection collection, string key) =>
            collection.GetSetting(key) ?? throw new DataSourceSettingNotFoundException(key);
    }
}
