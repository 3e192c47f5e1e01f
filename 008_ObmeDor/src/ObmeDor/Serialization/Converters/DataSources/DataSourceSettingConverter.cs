/*
 * Maps each kind of data source setting between the domain model and the serialization model by
 * passing one lambda per kind to the Match method of the source object, so each kind lands on its
 * counterpart. Both directions copy Key and Value, plus Caption for the enum kind and the
 * single-value optioned kinds. List-valued kinds are rebuilt element by element. The collection,
 * overrides and summarized-settings converters inject this converter and call it once per setting.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;


namespace ObmeDor.Serialization.Converters.DataSources
{
    /// <summary>
    /// Registered as a single shared instance exposed through IDataSourceSettingConverter, which is
    /// how the collection converters receive it.
    /// </summary>
    [SingleInstance(As = [typeof(IDataSourceSettingConverter)])]
    public class DataSourceSettingConverter : ReferenceTypeConverter<IDataSourceSetting, ISDataSourceSetting>, IDataSourceSettingConverter
    {
        /// <summary>
        /// String lists are copied into a new List through ToList, and each optioned string becomes
        /// an SOptionedString carrying its Caption and Value; the optioned string list setting
        /// itself writes no Caption.
        /// </summary>
        protected override ISDataSourceSetting ToSerializationModelWhenNotNull(IDataSourceSetting domainModel)
        {
            return domainModel.Match<ISDataSourceSetting>(
                stringSetting => new SDataSourceStringSetting { Key = stringSetting.Key, Value = stringSetting.Value },
                passwordSetting => new SDataSourcePasswordSetting { Key = passwordSetting.Key, Value = passwordSetting.Value },
                characterSetting => new SDataSourceCharacterSetting { Key = characterSetting.Key, Value = characterSetting.Value },
                booleanSetting => new SDataSourceBooleanSetting { Key = booleanSetting.Key, Value = booleanSetting.Value },
                fileSetting => new SDataSourceFileSetting { Key = fileSetting.Key, Value = fileSetting.Value },
                longSetting => new SDataSourceLongSetting { Key = longSetting.Key, Value = longSetting.Value },
                dateTimeSetting => new SDataSourceDateTimeSetting { Key = dateTimeSetting.Key, Value = dateTimeSetting.Value },
                enumSetting => new SDataSourceEnumSetting { Key = enumSetting.Key, Caption = enumSetting.Caption, Value = enumSetting.Value },
                stringListSetting => new SDataSourceStringListSetting { Key = stringListSetting.Key, Value = stringListSetting.Value.ToList() },
                optionedCharacterSetting => new SDataSourceOptionedCharacterSetting { Key = optionedCharacterSetting.Key, Caption = optionedCharacterSetting.Caption, Value = optionedCharacterSetting.Value },
                optionedLongSetting => new SDataSourceOptionedLongSetting { Key = optionedLongSetting.Key, Caption = optionedLongSetting.Caption, Value = optionedLongSetting.Value },
                optionedStringSetting => new SDataSourceOptionedStringSetting { Key = optionedStringSetting.Key, Caption = optionedStringSetting.Caption, Value = optionedStringSetting.Value },
                optionedStringListSetting => new SDataSourceOptionedStringListSetting { Key = optionedStringListSetting.Key, Value = optionedStringListSetting.Value.Select(s => new SOptionedString { Caption = s.Caption, Value = s.Value }).ToList() }
                );
        }

        protected override IDataSourceSetting ToDomainModelWhenNotNull(ISDataSourceSetting serializationModel)
        {
            // Mirrors the serialization mapping, again positionally over the serialized Match; the
            // string list value is passed to the domain constructor as the same list object read
            // from the model.
            return serializationModel.Match(
                stringSetting => new DataSourceStringSetting(stringSetting.Key, stringSetting.Value),
                passwordSetting => new DataSourcePasswordSetting(passwordSetting.Key, passwordSetting.Value),
                characterSetting => new DataSourceCharacterSetting(characterSetting.Key, characterSetting.Value),
                booleanSetting => new DataSourceBooleanSetting(booleanSetting.Key, booleanSetting.Value),
                fileSetting => new DataSourceFileSetting(fileSetting.Key, fileSetting.Value),
                longSetting => new DataSourceLongSetting(longSetting.Key, longSetting.Value),
                dateTimeSetting => new DataSourceDateTimeSetting(dateTimeSetting.Key, dateTimeSetting.Value),
                enumSetting => new DataSourceEnumSetting(enumSetting.Key, enumSetting.Caption, enumSetting.Value),
                stringListSetting => new DataSourceStringListSetting(stringListSetting.Key, stringListSetting.Value),
                optionedCharacterSetting => new DataSourceOptionedCharacterSetting(optionedCharacterSetting.Key, optionedCharacterSetting.Caption, optionedCharacterSetting.Value),
                optionedLongSetting => new DataSourceOptionedLongSetting(optionedLongSetting.Key, optionedLongSetting.Caption, optionedLongSetting.Value),
                optionedStringSetting => new DataSourceOptionedStringSetting(optionedStringSetting.Key, optionedStringSetting.Caption, optionedStringSetting.Value),
                optionedStringListSetting => CreateOptionedStringListSetting(optionedStringListSetting)
                );
        }

        /// <summary>
        /// Rebuilds an optioned string list setting by turning every SOptionedString into an
        /// OptionedString with the same Caption and Value; an empty serialized list gives a setting
        /// with an empty list.
        /// </summary>
        private static IDataSourceSetting CreateOptionedStringListSetting(SDataSourceOptionedStringListSetting optionedStringListSetting)
        {
            // ToList materializes the conversion, so the domain setting receives a finished list
            // rather than a deferred query.
            var optionedStrings = optionedStringListSetting.Value
                .Select(s => new OptionedString(s.Caption, s.Value))
                .ToList();
            return new DataSourceOptionedStringListSetting(optionedStringListSetting.Key, optionedStrings);
        }
    }
}
