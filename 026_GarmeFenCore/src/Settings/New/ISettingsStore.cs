using System;


namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Settings should know how to read/write to their own stores
    /// e.g. a SettingsStore could be a specific class, or it could
    /// just as easily be a way to directly read from something like the
    /// web.config or registry.  It's really up to the code that supports
    /// the interface to determine how and where.  This also means that
    /// no more than *one* type can ever read/write to a setting type.
    /// For example, a WindowsRegistrySettingsStore could only read/write
    /// to one place in the registry.
    /// </summary>
    public interface ISettingsStore
    {
        /// <summary>
        /// May return null when the store holds no value for the setting's key.
        /// </summary>
        string GetSetting(ISetting setting);
        void RemoveSetting(string key);
        /// <summary>
        /// Changes are made through the writer passed to the callback rather than by setting values
        /// one at a time.
        /// </summary>
        void ChangeSettings(Action<ISettingWriter> doChanges);
    }
}
