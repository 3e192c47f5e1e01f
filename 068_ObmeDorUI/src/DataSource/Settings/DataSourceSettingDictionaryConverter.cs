/*
 * Flattens a data source setting collection into a key-to-object dictionary. Each setting's key
 * maps to whatever the private visitor returns for that setting. Plain kinds come back as their
 * raw value, while enum and optioned kinds are wrapped with their caption in SettingOptionCaption.
 * A null collection yields an empty dictionary rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.UICommon;

namespace ObmeDor.UI.DataSource.Settings
{
    [SingleInstance]
    public class DataSourceSettingDictionaryConverter : IDataSourceSettingDictionaryConverter
    {
        /// <summary>
        /// ToDictionary throws if two settings share a key, so the keys in the collection must be
        /// unique.
        /// </summary>
        public Dictionary<string, object> ToDictionarySettings( IDataSourceSettingCollection? dataSourceSettingCollection ) =>
            dataSourceSettingCollection?.Settings.ToDictionary( setting => setting.Key, setting => setting.Accept( _converter ) ) ?? new Dictionary<string, object>();

        /// <summary>
        /// The visitor has no fields, so one instance serves every call of this converter.
        /// </summary>
        private readonly DataSourceSettingObjectValueVisitor _converter = new();

        private class DataSourceSettingObjectValueVisitor : IDataSourceSettingVisitor<object>
        {
            public object Visit( IDataSourceStringSetting setting ) => setting.Value;

            public object Visit( IDataSourcePasswordSetting setting ) => setting.Value;

            public object Visit( IDataSourceCharacterSetting setting ) => setting.Value;

            public object Visit( IDataSourceBooleanSetting setting ) => setting.Value;

            public object Visit( IDataSourceFileSetting setting ) => setting.Value;

            public object Visit( IDataSourceLongSetting setting ) => setting.Value;

            public object Visit( IDataSourceDateTimeSetting setting ) => setting.Value;

            public object Visit( IDataSourceEnumSetting setting ) => new SettingOptionCaption( setting.Value, setting.Caption );

            public object Visit( IDataSourceStringListSetting setting ) => setting.Value;

            public object Visit( IDataSourceOptionedCharacterSetting setting ) => new SettingOptionCaption( setting.Value, setting.Caption );

            public object Visit( IDataSourceOptionedLongSetting setting ) => new SettingOptionCaption( setting.Value, setting.Caption );

            public object Visit( IDataSourceOptionedStringSetting setting ) => new SettingOptionCaption( setting.Value, setting.Caption );

            /// <summary>
            /// Each list entry becomes its own caption/value pair in a new list, in the same order;
            /// a list of three options yields a List of three SettingOptionCaption objects, and an
            /// empty list yields an empty one.
            /// </summary>
            public object Visit( IDataSourceOptionedStringListSetting setting ) => setting.Value.Select( v => new SettingOptionCaption( v.Value, v.Caption ) ).ToList();
        }
    }
}
