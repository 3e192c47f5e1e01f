/*
 * Converts data source setting collections both ways between the domain interfaces and the
 * serialization DTOs. Going out, each setting dispatches to the nested to-DTO visitor and Version
 * is written as text. Coming in, each DTO setting dispatches to the private from-DTO visitor, and
 * the text is turned back with Version.Parse. Both visitors have no fields, so this single
 * registered instance can reuse them across all calls.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    /// <summary>
    /// Autofac registers a single shared instance of this class, exposed only as
    /// IDataSourceSettingsCollectionConverter.
    /// </summary>
    [SingleInstance( As = new[] { typeof(IDataSourceSettingsCollectionConverter) })]
    public class DataSourceSettingsCollectionConverter : IDataSourceSettingsCollectionConverter
    {
        private readonly DataSourceSettingToDtoVisitor _toDtoConverter = new();

        private readonly DataSourceSettingFromDtoVisitor _fromDtoConverter = new();

        public Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection ToSerializationModel(IDataSourceSettingCollection settings)
        {
            return new Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection
            {
                Settings = settings.Settings
                    .Select(s => s.Accept(_toDtoConverter))
                    .ToList(),
                Version = settings.Version.ToString(),
            };
        }

        public IDataSourceSettingCollection FromSerializationModel(Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection settings)
    => new ObmeDor.Core.Source.DataSourceSettingCollection(
        settings.Settings
            .Select(s => s.Accept(_fromDtoConverter)),
        version: Version.Parse(settings.Version));

        private class DataSourceSettingFromDtoVisitor : Pelvazo.DataSource.Api.Common.Dto.IDataSourceSettingVisitor<IDataSourceSetting>
        {
            public IDataSourceSetting VisitBoolean(string key, bool booleanValue) => new DataSourceBooleanSetting(key, booleanValue);

            public IDataSourceSetting VisitCharacter(string key, char characterValue) => new DataSourceCharacterSetting(key, characterValue);

            public IDataSourceSetting VisitDateTime(string key, DateTime dateTimeValue) => new DataSourceDateTimeSetting(key, dateTimeValue);

            /// <summary>
            /// This mirrors the to-DTO side: the DTO's Enum caption and value become a
            /// DataSourceEnumSetting again.
            /// </summary>
            public IDataSourceSetting VisitEnum(string key, Pelvazo.DataSource.Api.Common.Dto.OptionedString enumValue) => new DataSourceEnumSetting(key, enumValue.Caption, enumValue.Value);

            public IDataSourceSetting VisitFile(string key, string file) => new DataSourceFileSetting(key, file);

            public IDataSourceSetting VisitLong(string key, long longValue) => new DataSourceLongSetting(key, longValue);

            public IDataSourceSetting VisitOptionedCharacter(string key, OptionedCharacter optionedCharacter) => new DataSourceOptionedCharacterSetting(key, optionedCharacter.Caption, optionedCharacter.Value);

            public IDataSourceSetting VisitOptionedLong(string key, OptionedLong optionedLong) => new DataSourceOptionedLongSetting(key, optionedLong.Caption, optionedLong.Value);

            /// <summary>
            /// Each DTO OptionedString is rebuilt as the domain OptionedString, a different type
            /// with the same name that is distinguished only by namespace.
            /// </summary>
            public IDataSourceSetting VisitOptionedStringList(string key, System.Collections.Generic.List<Pelvazo.DataSource.Api.Common.Dto.OptionedString> optionedStrings) => new DataSourceOptionedStringListSetting(
                key,
                optionedStrings.Select(s => new ObmeDor.Core.Source.OptionedString(s.Caption, s.Value)).ToList());

            public IDataSourceSetting VisitOptionedString(string key, Pelvazo.DataSource.Api.Common.Dto.OptionedString optionedString) => new DataSourceOptionedStringSetting(key, optionedString.Caption, optionedString.Value);

            public IDataSourceSetting VisitPassword(string key, string password) => new DataSourcePasswordSetting(key, password);

            /// <summary>
            /// The DTO's list instance is passed straight through, not copied, at this point.
            /// </summary>
            public IDataSourceSetting VisitStringList(string key, System.Collections.Generic.List<string> stringList) => new DataSourceStringListSetting(key, stringList);

            public IDataSourceSetting VisitString(string key, string stringValue) => new DataSourceStringSetting(key, stringValue);
        }
    }
}
