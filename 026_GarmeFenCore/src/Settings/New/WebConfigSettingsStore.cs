/*
 * Reads each setting from the application's appSettings section by the setting's Key, and is
 * registered as one shared instance under IWebConfigSettingsStore. The store is read-only:
 * removing or changing settings throws NotSupportedException.
 */
using System;
using System.Configuration;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance(As = new[] { typeof(IWebConfigSettingsStore) })]
    public class WebConfigSettingsStore : IWebConfigSettingsStore
    {
        public string GetSetting(ISetting setting)
        {
            var value = ConfigurationManager.AppSettings[setting.Key];
            return value;
        }

        public void RemoveSetting(string key)
        {
            throw new NotSupportedException();
        }

        public void ChangeSettings(Action<ISettingWriter> doChanges)
        {
            throw new NotSupportedException();
        }
    }
}
