/*
 * Finds the first file-type setting among a data source's settings by passing each setting through
 * a visitor. The visitor returns the setting itself for the file case and null for every other
 * setting type. GetFileSetting drops the nulls and returns the first remaining setting wrapped as
 * a Maybe, or none when no file setting exists, including when the list is empty. The visitor
 * holds no state, so one instance kept in a field serves every call.
 */
using System.Linq;
using ObmeDor.Core.Source;
using Pelvazo.Collections;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public class DataSourceFileSettingFinder : IDataSourceFileSettingFinder
{
    public Maybe<IDataSourceFileSetting> GetFileSetting(IDataSourceState state)
    {
        var settings = state.Settings.Settings;
        // When several file settings are present, only the first in settings order is returned and
        // the rest are ignored.
        return settings
              .Select(s => s.Accept(_fileSettingOrNull))
              .NotNull()
              .FirstOrNone();

    }

    readonly GetFileSettingOrNull _fileSettingOrNull = new GetFileSettingOrNull();

    /// <summary>
    /// Only the file overload returns a non-null value; every other overload returns null so that
    /// NotNull in GetFileSetting removes it.
    /// </summary>
    class GetFileSettingOrNull : IDataSourceSettingVisitor<IDataSourceFileSetting>
    {
        public IDataSourceFileSetting Visit(IDataSourceStringSetting stringSetting)
        {
            return null;
        }

        public IDataSourceFileSetting Visit(IDataSourcePasswordSetting passwordSetting)
        {
            return null;
        }

        public IDataSourceFileSetting Visit(IDataSourceCharacterSetting characterSetting)
        {
            return null;
        }

        public IDataSourceFileSetting Visit(IDataSourceBooleanSetting booleanSetting)
        {
            return null;
        }

        /// <summary>
        /// The single non-null case, which hands the visited setting back unchanged.
        /// </summary>
        public IDataSourceFileSetting Visit(IDataSourceFileSetting fileSetting)
        {
            return fileSetting;
        }

        public IDataSourceFileSetting Visit(IDataSourceLongSetting longSetting)
        {
            return null;
        }

        public IDataSourceFileSetting Visit(IDataSourceDateTimeSetting dateTimeSetting)
        {
            return null;
        }

        public IDataSourceFileSetting Visit(IDataSourceEnumSetting enumSetting)
        {
            return null;
        }

        public IDataSourceFileSetting Visit(IDataSourceStringListSetting stringListSetting)
        {
            return null;
        }

        public IDataSourceFileSetting Visit(IDataSourceOptionedCharacterSetting optionedCharacterSetting)
        {
            return null;
        }

        public IDataSourceFileSetting Visit(IDataSourceOptionedLongSetting optionedLongSetting)
        {
            return null;
        }

        public IDataSourceFileSetting Visit(IDataSourceOptionedStringSetting optionedStringSetting)
        {
            return null;
        }

        public IDataSourceFileSetting Visit(IDataSourceOptionedStringListSetting optionedStringListSetting)
        {
            return null;
        }
    }
}
