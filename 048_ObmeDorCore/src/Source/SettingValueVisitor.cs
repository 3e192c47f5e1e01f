/*
 * Reduces a setting to a long, string or bool so that condition operands can be compared by value.
 * Character kinds become one-character strings, enum and optioned kinds give their value and drop
 * the caption, and booleans and longs pass through unchanged.
 */
using System;
using OneOf;

namespace ObmeDor.Core.Source
{
    internal class SettingValueVisitor : IDataSourceSettingVisitor<OneOf<long, string, bool>>
    {
        public OneOf<long, string, bool> Visit(IDataSourceStringSetting stringSetting) => stringSetting.Value;

        /// <summary>
        /// For example 'x' becomes "x", which equals a string literal "x" but not any long.
        /// </summary>
        public OneOf<long, string, bool> Visit(IDataSourceCharacterSetting characterSetting) => characterSetting.Value.ToString();

        public OneOf<long, string, bool> Visit(IDataSourceBooleanSetting booleanSetting) => booleanSetting.Value;

        public OneOf<long, string, bool> Visit(IDataSourceLongSetting longSetting) => longSetting.Value;

        /// <summary>
        /// Returns the selected Value, not the Caption, so comparisons must be written against
        /// values.
        /// </summary>
        public OneOf<long, string, bool> Visit(IDataSourceEnumSetting enumSetting) => enumSetting.Value;

        public OneOf<long, string, bool> Visit(IDataSourceOptionedCharacterSetting optionedCharacterSetting) => optionedCharacterSetting.Value.ToString();

        /// <summary>
        /// Caption is ignored; an optioned long of 3 equals a long literal 3.
        /// </summary>
        public OneOf<long, string, bool> Visit(IDataSourceOptionedLongSetting optionedLongSetting) => optionedLongSetting.Value;

        public OneOf<long, string, bool> Visit(IDataSourceOptionedStringSetting optionedStringSetting) => optionedStringSetting.Value;

        public OneOf<long, string, bool> Visit(IDataSourceFileSetting fileSetting) => throw new NotImplementedException();

        public OneOf<long, string, bool> Visit(IDataSourcePasswordSetting passwordSetting) => throw new NotImplementedException();

        public OneOf<long, string, bool> Visit(IDataSourceDateTimeSetting dateTimeSetting) => throw new NotImplementedException();

        public OneOf<long, string, bool> Visit(IDataSourceStringListSetting stringListSetting) => throw new NotImplementedException();

        public OneOf<long, string, bool> Visit(IDataSourceOptionedStringListSetting optionedStringListSetting) => throw new NotImplementedException();
    }
}
