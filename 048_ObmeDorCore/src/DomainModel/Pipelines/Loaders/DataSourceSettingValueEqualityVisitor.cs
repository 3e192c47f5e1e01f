/*
 * Decides whether two data source settings hold the same value, as a bool-returning visitor over
 * every setting kind. The setting to compare against is fixed at construction. The visited setting
 * selects the matching Visit overload, which first checks that the other setting is of the same
 * kind and then compares values. A kind mismatch, including a null other setting, gives false
 * rather than an exception. The list kinds compare their contents without regard to order.
 */
using System;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    using Source = ObmeDor.Core.Source;

    public class DataSourceSettingValueEqualityVisitor : Source.IDataSourceSettingVisitor<bool>
    {
        /// <summary>
        /// Compared against every visited setting and set only in the constructor; if it is null,
        /// every Visit returns false because the type pattern fails.
        /// </summary>
        private Source.IDataSourceSetting otherSetting = null;

        public DataSourceSettingValueEqualityVisitor(Source.IDataSourceSetting otherSetting)
        {
            this.otherSetting = otherSetting;
        }

        public bool Visit(Source.IDataSourceStringSetting stringSetting)
        {
            // The is-pattern checks the kind and binds the typed other setting, and &&
            // short-circuits, so the other Value is read only after the kinds match; the other
            // scalar overloads follow the same shape.
            return (otherSetting is Source.IDataSourceStringSetting setting) && stringSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourcePasswordSetting passwordSetting)
        {
            return (otherSetting is Source.IDataSourcePasswordSetting setting) && passwordSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourceCharacterSetting characterSetting)
        {
            return (otherSetting is Source.IDataSourceCharacterSetting setting) && characterSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourceBooleanSetting booleanSetting)
        {
            return (otherSetting is Source.IDataSourceBooleanSetting setting) && booleanSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourceFileSetting fileSetting)
        {
            return (otherSetting is Source.IDataSourceFileSetting setting) && fileSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourceLongSetting longSetting)
        {
            return (otherSetting is Source.IDataSourceLongSetting setting) && longSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourceDateTimeSetting dateTimeSetting)
        {
            return (otherSetting is Source.IDataSourceDateTimeSetting setting) && dateTimeSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourceEnumSetting enumSetting)
        {
            return (otherSetting is Source.IDataSourceEnumSetting setting) && enumSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourceStringListSetting stringListSetting)
        {
            if (otherSetting is Source.IDataSourceStringListSetting setting)
            {
                // Both lists are sorted before the pairwise comparison, so order is ignored but
                // duplicates still count: {"b","a"} equals {"a","b"}, while {"a","a"} differs from
                // {"a"} because the lengths differ.
                var a = stringListSetting.Value.OrderBy(s => s);
                var b = setting.Value.OrderBy(s => s);
                return a.SequenceEqual(b);
            }

            return false;
        }

        public bool Visit(Source.IDataSourceOptionedCharacterSetting optionedCharacterSetting)
        {
            return (otherSetting is Source.IDataSourceOptionedCharacterSetting setting) && optionedCharacterSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourceOptionedLongSetting optionedLongSetting)
        {
            return (otherSetting is Source.IDataSourceOptionedLongSetting setting) && optionedLongSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourceOptionedStringSetting optionedStringSetting)
        {
            return (otherSetting is Source.IDataSourceOptionedStringSetting setting) && optionedStringSetting.Value == setting.Value;
        }

        public bool Visit(Source.IDataSourceOptionedStringListSetting optionedStringListSetting)
        {
            if (otherSetting is Source.IDataSourceOptionedStringListSetting setting)
            {
                // Each option's Value is cast to string before sorting, so two lists match when
                // they hold the same option values in any order; nothing else on the options is
                // compared.
                var a = optionedStringListSetting.Value.Select(v => (string)v.Value).OrderBy(s => s);
                var b = setting.Value.Select(v => (string)v.Value).OrderBy(s => s);
                return a.SequenceEqual(b);
            }

            return false;
        }
    }
}
