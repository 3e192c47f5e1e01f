using System;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    /// <summary>
    /// Compares values only, and holds true just when both settings are of the same kind; a setting
    /// of another kind always compares unequal, whatever its value.
    /// </summary>
    public class DataSourceSettingValueEqualityVisitor : ObmeDor.Core.Source.IDataSourceSettingVisitor<bool>
    {
        private ObmeDor.Core.Source.IDataSourceSetting otherSetting = null;

        /// <summary>
        /// The setting to compare against is fixed here; each Visit call compares the visited
        /// setting with it.
        /// </summary>
        public DataSourceSettingValueEqualityVisitor(ObmeDor.Core.Source.IDataSourceSetting otherSetting)
        {
            this.otherSetting = otherSetting;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceStringSetting stringSetting)
        {
            // The kind test runs before the value comparison, so the cast setting is used only
            // when the kinds agree.
            return (otherSetting is ObmeDor.Core.Source.IDataSourceStringSetting setting) && stringSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourcePasswordSetting passwordSetting)
        {
            return (otherSetting is ObmeDor.Core.Source.IDataSourcePasswordSetting setting) && passwordSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceCharacterSetting characterSetting)
        {
            return (otherSetting is ObmeDor.Core.Source.IDataSourceCharacterSetting setting) && characterSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceBooleanSetting booleanSetting)
        {
            return (otherSetting is ObmeDor.Core.Source.IDataSourceBooleanSetting setting) && booleanSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceFileSetting fileSetting)
        {
            return (otherSetting is ObmeDor.Core.Source.IDataSourceFileSetting setting) && fileSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceLongSetting longSetting)
        {
            return (otherSetting is ObmeDor.Core.Source.IDataSourceLongSetting setting) && longSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceDateTimeSetting dateTimeSetting)
        {
            // DateTime equality compares ticks alone, so two values at the same instant but of
            // different Kind still compare equal.
            return (otherSetting is ObmeDor.Core.Source.IDataSourceDateTimeSetting setting) && dateTimeSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceEnumSetting enumSetting)
        {
            return (otherSetting is ObmeDor.Core.Source.IDataSourceEnumSetting setting) && enumSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceStringListSetting stringListSetting)
        {
            // Lists are compared regardless of order but with duplicates counted: ["a","b"] equals
            // ["b","a"], yet ["a","a","b"] does not equal ["a","b"].
            if (otherSetting is ObmeDor.Core.Source.IDataSourceStringListSetting setting)
            {
                // Sorting both sides with the default comparer makes the order of the original
                // lists irrelevant before SequenceEqual.
                var a = stringListSetting.Value.OrderBy(s => s);
                var b = setting.Value.OrderBy(s => s);
                return a.SequenceEqual(b);
            }

            return false;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceOptionedCharacterSetting optionedCharacterSetting)
        {
            return (otherSetting is ObmeDor.Core.Source.IDataSourceOptionedCharacterSetting setting) && optionedCharacterSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceOptionedLongSetting optionedLongSetting)
        {
            return (otherSetting is ObmeDor.Core.Source.IDataSourceOptionedLongSetting setting) && optionedLongSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceOptionedStringSetting optionedStringSetting)
        {
            return (otherSetting is ObmeDor.Core.Source.IDataSourceOptionedStringSetting setting) && optionedStringSetting.Value == setting.Value;
        }

        public bool Visit(ObmeDor.Core.Source.IDataSourceOptionedStringListSetting optionedStringListSetting)
        {
            // Only the option values are compared, each cast to string, so other data carried by
            // an option does not affect the result.
            if (otherSetting is ObmeDor.Core.Source.IDataSourceOptionedStringListSetting setting)
            {
                // The cast throws if an option value is not a string.
                var a = optionedStringListSetting.Value.Select(v => (string)v.Value).OrderBy(s => s);
                var b = setting.Value.Select(v => (string)v.Value).OrderBy(s => s);
                return a.SequenceEqual(b);
            }

            return false;
        }
    }
}
