using System;
using System.Linq;
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources.SerializationModels.DataSources;
using Pelvazo.Serialization;
using SourceOptionedString = ObmeDor.Core.Source.OptionedString;
using SerializedDataSourceSetting = ObmeDor.UI.Resources.SerializationModels.DataSources.DataSourceSetting;
using SerializedSecureString = GarmeFen.Core.Resources.SerializationModels.SecureString;
using SerializedOptionedString = ObmeDor.UI.Resources.SerializationModels.DataSources.OptionedString;
using SerializedOptionedLong = ObmeDor.UI.Resources.SerializationModels.DataSources.OptionedLong;
using SerializedOptionedCharacter = ObmeDor.UI.Resources.SerializationModels.DataSources.OptionedCharacter;

namespace ObmeDor.UI.Serialization.Converters
{
    using static Pelvazo.Collections.CollectionExtensions;

    public static class DataSourceSettingsCollectionConverter
    {
        public static DataSourceSettingsCollection ToSerializedSettingsCollection(this IDataSourceSettingOverrides overrides)
        {
            // With no settings the Version is not copied, so the result is a default-constructed
            // collection with no values.
            if (overrides.Settings.None())
            {
                return new DataSourceSettingsCollection();
            }

            // Values is a sorted dictionary keyed by each setting's Key, so keys "port" and "host"
            // are stored as "host" then "port".
            return new DataSourceSettingsCollection
            {
                Version = overrides.Version,
                Values = overrides.Settings.ToSortedDictionary(s => s.Key, ToSerializedSetting)
            };
        }

        static SerializedDataSourceSetting ToSerializedSetting(IDataSourceSetting setting)
        {
            // The password is wrapped in the secure-string serialization model rather than stored
            // in a plain string property. Enum settings reuse the optioned-string model, so both
            // caption and value survive, and an optioned string list is converted item by item
            // into an array of optioned-string models.
            return setting.Match(
                str => new SerializedDataSourceSetting
                {
                    String = str.Value
                },
                pw => new SerializedDataSourceSetting
                {
                    Password = new SerializedSecureString
                    {
                        Value = pw.Value
                    }
                },
                character => new SerializedDataSourceSetting
                {
                    Char = character.Value
                },
                boolean => new SerializedDataSourceSetting
                {
                    Boolean = boolean.Value
                },
                file => new SerializedDataSourceSetting
                {
                    File = file.Value
                },
                @long => new SerializedDataSourceSetting
                {
                    Long = @long.Value
                },
                dateTime => new SerializedDataSourceSetting
                {
                    DateTime = dateTime.Value
                },
                @enum => new SerializedDataSourceSetting
                {
                    Enum = new SerializedOptionedString(@enum.Caption, @enum.Value)
                },
                stringList => new SerializedDataSourceSetting
                {
                    StringList = stringList.Value
                },
                optionedChar => new SerializedDataSourceSetting
                {
                    OptionedChar = new SerializedOptionedCharacter(optionedChar.Caption, optionedChar.Value)
                },
                optionedLong => new SerializedDataSourceSetting
                {
                    OptionedLong = new SerializedOptionedLong(optionedLong.Caption, optionedLong.Value)
                },
                optionedString => new SerializedDataSourceSetting
                {
                    OptionedString = new SerializedOptionedString(optionedString.Caption, optionedString.Value)
                },
                optionedStringList => new SerializedDataSourceSetting
                {
                    OptionedStringList = optionedStringList.Value
                        .Select(s => new SerializedOptionedString(s.Caption, s.Value))
                        .ToArray()
                }
            );
        }

        /// <summary>
        /// Empty Values yield DataSourceSettingOverrides.None(), so a stored Version is dropped.
        /// Otherwise each key/value pair becomes one domain setting, in the dictionary's
        /// enumeration order, and the stored Version is passed alongside them.
        /// </summary>
        public static DataSourceSettingOverrides ToDomainSettingsOverrides(this DataSourceSettingsCollection settings)
        {
            if (settings.Values.None())
            {
                return DataSourceSettingOverrides.None();
            }

            return new DataSourceSettingOverrides(
                settings.Values.Select(kvp => ToDomainSettings(kvp.Key, kvp.Value)).ToArray(),
                settings.Version
            );
        }

        /// <summary>
        /// The dictionary key becomes the domain setting's key, so the serialized record itself
        /// carries no key.
        /// </summary>
        static IDataSourceSetting ToDomainSettings(string key, SerializedDataSourceSetting setting)
        {
            // Arms are tested top to bottom and the first non-null property wins. A record with
            // both Long and String filled therefore yields a DataSourceLongSetting, and a record
            // with none filled throws ArgumentOutOfRangeException. Value-type properties are
            // unwrapped with .Value only after their null check, while File, String and StringList
            // are passed as they are. Optioned string list items are rebuilt as the core
            // OptionedString before the list setting is built.
            return setting switch
            {
                { Boolean: not null } => new DataSourceBooleanSetting(key, setting.Boolean.Value),
                { Char: not null } => new DataSourceCharacterSetting(key, setting.Char.Value),
                { DateTime: not null } => new DataSourceDateTimeSetting(key, setting.DateTime.Value),
                { Enum: not null } => new DataSourceEnumSetting(key, setting.Enum.Caption, setting.Enum.Value),
                { File: not null } => new DataSourceFileSetting(key, setting.File),
                { Long: not null } => new DataSourceLongSetting(key, setting.Long.Value),
                { Password: not null } => new DataSourcePasswordSetting(key, setting.Password.Value),
                { String: not null } => new DataSourceStringSetting(key, setting.String),
                { StringList: not null } => new DataSourceStringListSetting(key, setting.StringList),
                { OptionedChar: { } optionedChar } => new DataSourceOptionedCharacterSetting(key, optionedChar.Caption, optionedChar.Value),
                { OptionedLong: { } optionedLong } => new DataSourceOptionedLongSetting(key, optionedLong.Caption, optionedLong.Value),
                { OptionedString: { } optionedString } => new DataSourceOptionedStringSetting(key, optionedString.Caption, optionedString.Value),
                { OptionedStringList: not null } optionedStringList => new DataSourceOptionedStringListSetting(key, optionedStringList.OptionedStringList.Select(s => new SourceOptionedString(s.Caption, s.Value)).ToArray()),
                _ => throw new ArgumentOutOfRangeException(nameof(setting))
            };
        }
    }
}
