/*
 * Turns any data-source setting into a value of type T by handing it to the one delegate that
 * matches its runtime class. Callers thus handle all thirteen setting kinds shown in this model
 * without casting. Exactly one delegate runs per call, and its result is returned as is.
 */
using System;

using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel
{
    public static class SDataSourceSettingsExtensions
    {
        /// <summary>
        /// A delegate must be passed for every kind, even an unused one. Adding a new setting class
        /// means adding a parameter and an arm here, and updating every caller.
        /// </summary>
        [Pure]
        public static T Match<T>(this ISDataSourceSetting setting,
            [InstantHandle] Func<SDataSourceStringSetting, T> stringSetting,
            [InstantHandle] Func<SDataSourcePasswordSetting, T> passwordSetting,
            [InstantHandle] Func<SDataSourceCharacterSetting, T> characterSetting,
            [InstantHandle] Func<SDataSourceBooleanSetting, T> booleanSetting,
            [InstantHandle] Func<SDataSourceFileSetting, T> fileSetting,
            [InstantHandle] Func<SDataSourceLongSetting, T> longSetting,
            [InstantHandle] Func<SDataSourceDateTimeSetting, T> dateTimeSetting,
            [InstantHandle] Func<SDataSourceEnumSetting, T> enumSetting,
            [InstantHandle] Func<SDataSourceStringListSetting, T> stringListSetting,
            [InstantHandle] Func<SDataSourceOptionedCharacterSetting, T> optionedCharacterSetting,
            [InstantHandle] Func<SDataSourceOptionedLongSetting, T> optionedLongSetting,
            [InstantHandle] Func<SDataSourceOptionedStringSetting, T> optionedStringSetting,
            [InstantHandle] Func<SDataSourceOptionedStringListSetting, T> optionedStringListSetting)
        {
            // Arms test runtime types in order. None of the listed classes derives from another,
            // so the order does not change which arm fires. A null setting, or an
            // ISDataSourceSetting implementation not listed, falls to the discard arm and throws
            // ArgumentOutOfRangeException. For example, an SDataSourcePasswordSetting fails the
            // string arm and calls passwordSetting.
            return setting switch
            {
                SDataSourceStringSetting stringSetting1 => stringSetting.Invoke(stringSetting1),
                SDataSourcePasswordSetting passwordSetting1 => passwordSetting.Invoke(passwordSetting1),
                SDataSourceCharacterSetting characterSetting1 => characterSetting.Invoke(characterSetting1),
                SDataSourceBooleanSetting booleanSetting1 => booleanSetting.Invoke(booleanSetting1),
                SDataSourceFileSetting fileSetting1 => fileSetting.Invoke(fileSetting1),
                SDataSourceLongSetting longSetting1 => longSetting.Invoke(longSetting1),
                SDataSourceDateTimeSetting dateTimeSetting1 => dateTimeSetting.Invoke(dateTimeSetting1),
                SDataSourceEnumSetting enumSetting1 => enumSetting.Invoke(enumSetting1),
                SDataSourceStringListSetting stringListSetting1 => stringListSetting.Invoke(stringListSetting1),
                SDataSourceOptionedCharacterSetting optionedCharacterSetting1 => optionedCharacterSetting.Invoke(
                    optionedCharacterSetting1),
                SDataSourceOptionedLongSetting optionedLongSetting1 => optionedLongSetting.Invoke(optionedLongSetting1),
                SDataSourceOptionedStringSetting optionedStringSetting1 => optionedStringSetting.Invoke(
                    optionedStringSetting1),
                SDataSourceOptionedStringListSetting optionedStringListSetting1 => optionedStringListSetting.Invoke(
                    optionedStringListSetting1),
                _ => throw new ArgumentOutOfRangeException(nameof(setting))
            };
        }
    }
}
