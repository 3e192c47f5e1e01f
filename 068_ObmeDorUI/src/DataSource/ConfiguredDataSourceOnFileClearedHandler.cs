/*
 * Resets the file-related settings of a configured data source to empty values. OnFileCleared asks
 * the file path keys provider which setting keys hold file paths. For each key it runs the private
 * visitor over the current setting to build a replacement with the same key and an empty string
 * value, then writes it back through UpdateSetting. Only string, password and file settings can be
 * emptied; every other setting kind, and any key with no setting, ends in
 * CannotClearSettingException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public class ConfiguredDataSourceOnFileClearedHandler : IConfiguredDataSourceOnFileClearedHandler
{
    private readonly IDataSourceMetadataFilePathKeysProvider _filePathKeysProvider;
    private readonly DataSourceSettingStringValueClearer _settingClearer;

    public ConfiguredDataSourceOnFileClearedHandler(IDataSourceMetadataFilePathKeysProvider filePathKeysProvider)
    {
        _filePathKeysProvider = filePathKeysProvider;
        // The visitor holds no state, so one instance is reused for every key and every call.
        _settingClearer = new DataSourceSettingStringValueClearer();
    }

    public async Task OnFileCleared(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var filePathKeys =
            await _filePathKeysProvider.FilePathKeys(dataSource, cancellationToken).ConfigureAwait(false);

        // Settings are written back one at a time, so an exception for a later key leaves the
        // earlier keys already cleared; an empty key list changes nothing.
        foreach (var filePathKey in filePathKeys)
        {
            // A null from GetSetting skips Accept through ?. and reaches the ?? throw, so a key
            // the collection lacks fails the same way as a kind that cannot be emptied.
            var setting = dataSource.Settings.GetSetting(filePathKey)?.Accept(_settingClearer) ?? throw new CannotClearSettingException();
            
            dataSource.UpdateSetting(setting);
        }
    }

    private class DataSourceSettingStringValueClearer : IDataSourceSettingVisitor<IDataSourceSetting>
    {
        public IDataSourceSetting Visit(IDataSourceStringSetting stringSetting)
        {
            return new DataSourceStringSetting(stringSetting.Key, "");
        }

        public IDataSourceSetting Visit(IDataSourcePasswordSetting passwordSetting)
        {
            return new DataSourcePasswordSetting(passwordSetting.Key, "");
        }

        public IDataSourceSetting Visit(IDataSourceFileSetting fileSetting)
        {
            return new DataSourceFileSetting(fileSetting.Key, "");
        }

        /// <summary>
        /// Every kind from here on has no emptied form, so each throws; a file path key that names
        /// one of these kinds stops OnFileCleared at that key.
        /// </summary>
        public IDataSourceSetting Visit(IDataSourceCharacterSetting characterSetting)
        {
            throw new CannotClearSettingException();
        }

        public IDataSourceSetting Visit(IDataSourceBooleanSetting booleanSetting)
        {
            throw new CannotClearSettingException();
        }

        public IDataSourceSetting Visit(IDataSourceLongSetting longSetting)
        {
            throw new CannotClearSettingException();
        }

        public IDataSourceSetting Visit(IDataSourceDateTimeSetting dateTimeSetting)
        {
            throw new CannotClearSettingException();
        }

        public IDataSourceSetting Visit(IDataSourceEnumSetting enumSetting)
        {
            throw new CannotClearSettingException();
        }

        public IDataSourceSetting Visit(IDataSourceStringListSetting stringListSetting)
        {
            throw new CannotClearSettingException();
        }

        public IDataSourceSetting Visit(IDataSourceOptionedCharacterSetting optionedCharacterSetting)
        {
            throw new CannotClearSettingException();
        }

        public IDataSourceSetting Visit(IDataSourceOptionedLongSetting optionedLongSetting)
        {
            throw new CannotClearSettingException();
        }

        public IDataSourceSetting Visit(IDataSourceOptionedStringSetting optionedStringSetting)
        {
            throw new CannotClearSettingException();
        }

        public IDataSourceSetting Visit(IDataSourceOptionedStringListSetting optionedStringListSetting)
        {
            throw new CannotClearSettingException();
        }
    }
}

public class CannotClearSettingException : Exception
{
    public CannotClearSettingException()
    {
    }
}
