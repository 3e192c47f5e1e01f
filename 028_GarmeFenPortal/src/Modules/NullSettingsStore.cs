/*
 * Settings store that holds nothing: reads return null, removals do nothing, and the change
 * callback is never invoked.
 */
using System;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Modules
{
    public class NullSettingsStore : ISystemSettingsStore, ISettingsStore, IOrgSettingsStore
    {
        public string GetSetting(ISetting setting)
        {
            return null;
        }

        public void RemoveSetting(string key)
        {
        }

        public void ChangeSettings(Action<ISettingWriter> doChanges)
        {
        }
    }
}
