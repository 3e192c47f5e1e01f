/*
 * Converts each domain data source setting into a serialization DTO by visitor dispatch. A
 * setting's Accept calls the matching Visit overload, which copies the Key and sets only the one
 * DTO property that belongs to that setting kind. Plain values are copied directly, and optioned
 * settings become nested Caption/Value objects. List settings are materialized with ToList, so the
 * DTO holds its own List rather than the source enumerable. DataSourceSettingsCollectionConverter
 * and DataSourceSettingsOverridesConverter both use this visitor to build their setting
 * collections.
 */
using System.Linq;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    public class DataSourceSettingToDtoVisitor : ObmeDor.Core.Source.IDataSourceSettingVisitor<DataSourceSetting>
    {
        public DataSourceSetting Visit(IDataSourceStringSetting stringSetting) =>
            new()
            {
                Key = stringSetting.Key,
                String = stringSetting.Value,
            };

        /// <summary>
        /// The password value is copied unchanged into the DTO's Password property, kept apart from
        /// String so the two kinds can be told apart after serialization.
        /// </summary>
        public DataSourceSetting Visit(IDataSourcePasswordSetting passwordSetting) =>
            new()
            {
                Key = passwordSetting.Key,
                Password = passwordSetting.Value,
            };

        public DataSourceSetting Visit(IDataSourceCharacterSetting characterSetting) =>
            new()
            {
                Key = characterSetting.Key,
                Character = characterSetting.Value,
            };

        public DataSourceSetting Visit(IDataSourceBooleanSetting booleanSetting) =>
            new()
            {
                Key = booleanSetting.Key,
                Boolean = booleanSetting.Value,
            };

        public DataSourceSetting Visit(IDataSourceFileSetting fileSetting) =>
            new()
            {
                Key = fileSetting.Key,
                File = fileSetting.Value,
            };

        public DataSourceSetting Visit(IDataSourceLongSetting longSetting) =>
            new()
            {
                Key = longSetting.Key,
                Long = longSetting.Value,
            };

        /// <summary>
        /// DateTime is a value type, so it is copied as is, with no time zone conversion.
        /// </summary>
        public DataSourceSetting Visit(IDataSourceDateTimeSetting dateTimeSetting) =>
            new()
            {
                Key = dateTimeSetting.Key,
                DateTime = dateTimeSetting.Value,
            };

        /// <summary>
        /// Enum settings use the same OptionedString DTO type as optioned string settings; they
        /// differ only in which property of the DTO is set, Enum here or OptionedString below.
        /// </summary>
        public DataSourceSetting Visit(IDataSourceEnumSetting enumSetting) =>
            new()
            {
                Key = enumSetting.Key,
                Enum = new Pelvazo.DataSource.Api.Common.Dto.OptionedString { Caption = enumSetting.Caption, Value = enumSetting.Value, },
            };

        /// <summary>
        /// ToList enumerates Value at conversion time, so later changes to the source list do not
        /// appear in the DTO. A null Value makes ToList throw ArgumentNullException.
        /// </summary>
        public DataSourceSetting Visit(IDataSourceStringListSetting stringListSetting) =>
            new()
            {
                Key = stringListSetting.Key,
                StringList = stringListSetting.Value.ToList(),
            };

        public DataSourceSetting Visit(IDataSourceOptionedCharacterSetting optionedCharacterSetting) =>
            new()
            {
                Key = optionedCharacterSetting.Key,
                OptionedCharacter = new OptionedCharacter
                {
                    Caption = optionedCharacterSetting.Caption,
                    Value = optionedCharacterSetting.Value,
                },
            };

        public DataSourceSetting Visit(IDataSourceOptionedLongSetting optionedLongSetting) =>
            new()
            {
                Key = optionedLongSetting.Key,
                OptionedLong = new OptionedLong
                {
                    Caption = optionedLongSetting.Caption,
                    Value = optionedLongSetting.Value,
                },
            };

        public DataSourceSetting Visit(IDataSourceOptionedStringSetting optionedStringSetting) =>
            new()
            {
                Key = optionedStringSetting.Key,
                OptionedString = new Pelvazo.DataSource.Api.Common.Dto.OptionedString
                {
                    Caption = optionedStringSetting.Caption,
                    Value = optionedStringSetting.Value,
                },
            };

        /// <summary>
        /// Each item is mapped to a Caption/Value DTO in its original order, and the whole list is
        /// built at once by ToList.
        /// </summary>
        public DataSourceSetting Visit(IDataSourceOptionedStringListSetting optionedStringListSetting) =>
            new()
            {
                Key = optionedStringListSetting.Key,
                OptionedStringList = optionedStringListSetting.Value
                    .Select(s => new Pelvazo.DataSource.Api.Common.Dto.OptionedString
                    {
                        Caption = s.Caption,
                        Value = s.Value,
                    })
                    .ToList(),
            };
    }
}
