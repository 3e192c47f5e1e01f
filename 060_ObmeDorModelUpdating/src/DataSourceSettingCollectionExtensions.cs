/*
 * Looks up a data source setting by key and returns it cast to the requested type.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating;

public static class DataSourceSettingCollectionExtensions
{
    public static TSetting Get<TSetting>(this IDataSourceSettingCollection dataSourceSettings, string key)
        where TSetting : class, IDataSourceSetting
    {
        // A setting of another type throws InvalidCastException.
        return (TSetting)dataSourceSettings.GetSettingOrThrow(key);
    }
}
