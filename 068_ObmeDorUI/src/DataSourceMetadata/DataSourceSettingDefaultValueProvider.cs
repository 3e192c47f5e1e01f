/*
 * Builds the starting value of a data source setting from its metadata. GetDefaultValue dispatches
 * through Match to one private builder per metadata kind, and each builder returns a new setting
 * carrying the metadata's Key. Most kinds copy the metadata's DefaultValue, and enum and optioned
 * kinds also copy DefaultCaption. File, password, string list and optioned string list settings
 * start empty whatever the metadata holds, and date settings are computed from the current year.
 */
using System;
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using Pelvazo.Primitives;

namespace ObmeDor.UI.DataSourceMetadata
{
    public static class DataSourceSettingDefaultValueProvider
    {
        /// <summary>
        /// Each lambda only forwards to one builder below, so a new metadata kind needs both a
        /// handler here and a builder.
        /// </summary>
        public static IDataSourceSetting GetDefaultValue(IDataSourceSettingMetadata settingMetadata)
        {
            return settingMetadata.Match(
                fileSetting => DefaultFileSetting(fileSetting),
                stringSetting => DefaultStringSetting(stringSetting),
                optionedStringSetting => DefaultOptionedStringSetting(optionedStringSetting),
                passwordSetting => DefaultPasswordSetting(passwordSetting),
                charSetting => DefaultCharSetting(charSetting),
                optionedCharSetting => DefaultOptionedCharSetting(optionedCharSetting),
                boolSetting => DefaultBoolSetting(boolSetting),
                longSetting => DefaultLongSetting(longSetting),
                optionedLongSetting => DefaultOptionedLongSetting(optionedLongSetting),
                dateTimeSetting => DefaultDateTimeSetting(dateTimeSetting),
                enumSetting => DefaultEnumSetting(enumSetting),
                stringListSetting => DefaultStringListSetting(stringListSetting),
                optionedStringListSetting => DefaultOptionedStringListSetting(optionedStringListSetting)
            );
        }

        /// <summary>
        /// No metadata default is read here: a file setting always starts with an empty string.
        /// </summary>
        private static IDataSourceSetting DefaultFileSetting(IFileDataSourceSettingMetadata fileSetting)
        {
            return new DataSourceFileSetting(fileSetting.Key, string.Empty);
        }

        private static IDataSourceSetting DefaultStringSetting(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata)
        {
            return new DataSourceStringSetting(stringDataSourceSettingMetadata.Key,
                stringDataSourceSettingMetadata.DefaultValue);
        }

        /// <summary>
        /// Password settings likewise start as an empty string, not from a value in the metadata.
        /// </summary>
        private static IDataSourceSetting DefaultPasswordSetting(IPasswordDataSourceSettingMetadata passwordSetting)
        {
            return new DataSourcePasswordSetting(passwordSetting.Key, string.Empty);
        }

        private static IDataSourceSetting DefaultCharSetting(ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata)
        {
            return new DataSourceCharacterSetting(charDataSourceSettingMetadata.Key,
                charDataSourceSettingMetadata.DefaultValue);
        }

        private static IDataSourceSetting DefaultBoolSetting(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata)
        {
            return new DataSourceBooleanSetting(boolDataSourceSettingMetadata.Key,
                boolDataSourceSettingMetadata.DefaultValue);
        }

        private static IDataSourceSetting DefaultLongSetting(ILongDataSourceSettingMetadata longDataSourceSettingMetadata)
        {
            return new DataSourceLongSetting(longDataSourceSettingMetadata.Key, longDataSourceSettingMetadata.DefaultValue);
        }

        /// <summary>
        /// The year is the current local year plus DefaultYearOffset, and month and day come
        /// straight from the metadata. For example, an offset of -1 with month 12 and day 31 gives
        /// 31 December of the previous year. The DateTime constructor throws
        /// ArgumentOutOfRangeException for a month outside 1 to 12 or a day the month lacks in the
        /// computed year, such as 29 February outside a leap year.
        /// </summary>
        private static IDataSourceSetting DefaultDateTimeSetting(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata)
        {
            var value = new DateTime(DateTime.Now.Year + dateTimeDataSourceSettingMetadata.DefaultYearOffset,
               dateTimeDataSourceSettingMetadata.DefaultMonth, dateTimeDataSourceSettingMetadata.DefaultDay);

            return new DataSourceDateTimeSetting(dateTimeDataSourceSettingMetadata.Key, value);
        }

        /// <summary>
        /// The enum default pairs the metadata's DefaultCaption with its DefaultValue, as the
        /// optioned builders below do.
        /// </summary>
        private static IDataSourceSetting DefaultEnumSetting(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata)
        {
            return new DataSourceEnumSetting(enumDataSourceSettingMetadata.Key, enumDataSourceSettingMetadata.DefaultCaption,
                                         enumDataSourceSettingMetadata.DefaultValue);
        }

        /// <summary>
        /// A new empty list is created on each call, so each default setting gets its own list
        /// instance.
        /// </summary>
        private static IDataSourceSetting DefaultStringListSetting(IStringListDataSourceSettingMetadata stringListSetting)
        {
            return new DataSourceStringListSetting(stringListSetting.Key, new List<string>());
        }

        /// <summary>
        /// Optioned kinds take both DefaultCaption and DefaultValue from the metadata.
        /// </summary>
        private static IDataSourceSetting DefaultOptionedCharSetting(IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata)
        {
            return new DataSourceOptionedCharacterSetting(optionedCharDataSourceSettingMetadata.Key,
                optionedCharDataSourceSettingMetadata.DefaultCaption,
                optionedCharDataSourceSettingMetadata.DefaultValue);
        }

        private static IDataSourceSetting DefaultOptionedLongSetting(IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata)
        {
            return new DataSourceOptionedLongSetting(optionedLongDataSourceSettingMetadata.Key,
                optionedLongDataSourceSettingMetadata.DefaultCaption,
                optionedLongDataSourceSettingMetadata.DefaultValue);
        }

        private static IDataSourceSetting DefaultOptionedStringSetting(IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata)
        {
            return new DataSourceOptionedStringSetting(optionedStringDataSourceSettingMetadata.Key,
                optionedStringDataSourceSettingMetadata.DefaultCaption,
                optionedStringDataSourceSettingMetadata.DefaultValue);
        }

        /// <summary>
        /// Like the plain string list, this starts with its own new empty list of IOptionedString
        /// entries and reads no default from the metadata.
        /// </summary>
        private static IDataSourceSetting DefaultOptionedStringListSetting(IOptionedStringListDataSourceSettingMetadata optionedStringListSetting)
        {
            return new DataSourceOptionedStringListSetting(optionedStringListSetting.Key, new List<IOptionedString>());
        }
    }
}
