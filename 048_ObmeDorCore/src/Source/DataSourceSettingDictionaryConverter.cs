/*
 * Flattens a setting collection into a dictionary from key to a plain object value, using a
 * private visitor that picks each kind's payload.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Settings;

namespace ObmeDor.Core.Source
{
    [SingleInstance(As = new[] { typeof(IDataSourceSettingDictionaryConverter) })]
    public class DataSourceSettingDictionaryConverter : IDataSourceSettingDictionaryConverter
    {
        private readonly DataSourceSettingObjectValueVisitor _converter = new DataSourceSettingObjectValueVisitor();

        // A null collection gives an empty dictionary rather than throwing; ToDictionary throws if
        // two settings share a key.
        public Dictionary<string, object> ToDictionarySettings(
            IDataSourceSettingCollection dataSourceSettingCollection) =>
            dataSourceSettingCollection?.Settings
                .ToDictionary(setting => setting.Key, setting => setting.Accept(_converter)) ??
            new Dictionary<string, object>();

        // Plain kinds return their raw value boxed as object; enum and optioned kinds return a
        // SettingOptionCaption carrying both value and caption, so callers get the caption along
        // with the value.
        private class DataSourceSettingObjectValueVisitor : IDataSourceSettingVisitor<object>
        {
            public object Visit(IDataSourceStringSetting setting) => setting.Value;

            public object Visit(IDataSourcePasswordSetting setting) => setting.Value;

            public object Visit(IDataSourceCharacterSetting setting) => setting.Value;

            public object Visit(IDataSourceBooleanSetting setting) => setting.Value;

            public object Visit(IDataSourceFileSetting setting) => setting.Value;

            public object Visit(IDataSourceLongSetting setting) => setting.Value;

            public object Visit(IDataSourceDateTimeSetting setting) => setting.Value;

            public object Visit(IDataSourceEnumSetting setting) => new SettingOptionCaption(setting.Value, setting.Caption);

            public object Visit(IDataSourceStringListSetting setting) => setting.Value;

            public object Visit(IDataSourceOptionedCharacterSetting setting) => new SettingOptionCaption(setting.Value, setting.Caption);

            public object Visit(IDataSourceOptionedLongSetting setting) => new SettingOptionCaption(setting.Value, setting.Caption);

            public object Visit(IDataSourceOptionedStringSetting setting) => new SettingOptionCaption(setting.Value, setting.Caption);

            /// <summary>
            /// Each option of the list becomes its own SettingOptionCaption, giving a List of them
            /// rather than the IOptionedString objects themselves.
            /// </summary>
            public object Visit(IDataSourceOptionedStringListSetting setting) => setting.Value.Select(v => new SettingOptionCaption(v.Value, v.Caption)).ToList();
        }
    }
}
