using System;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// A system settings store for use before the application is initialized (CultureProviderModule's
    /// provider before start): a read the inner store can't answer yet (no global scope, no database) gives
    /// no value, so the setting falls back to its default. Changes go to the inner store as they are.
    /// </summary>
    public class SafeSystemSettingsStore : ISystemSettingsStore
    {
        private readonly ISystemSettingsStore _inner;

        public SafeSystemSettingsStore(ISystemSettingsStore inner)
        {
            _inner = inner;
        }

        public string GetSetting(ISetting setting)
        {
            try
            {
                return _inner.GetSetting(setting);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void RemoveSetting(string key) => _inner.RemoveSetting(key);

        public void ChangeSettings(Action<ISettingWriter> doChanges) => _inner.ChangeSettings(doChanges);
    }
}
