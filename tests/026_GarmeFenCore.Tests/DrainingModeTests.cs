using System;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Settings.New;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class DrainingModeTests
    {
        private class Store : ISystemSettingsStore
        {
            public readonly Dictionary<string, string> Values = new();
            public string GetSetting(ISetting setting) => Values.TryGetValue(setting.Key, out var v) ? v : null;
            public void RemoveSetting(string key) => Values.Remove(key);
            public void ChangeSettings(Action<ISettingWriter> doChanges) => doChanges(new Writer(Values));
            private class Writer(Dictionary<string, string> values) : ISettingWriter
            {
                public void Write(string key, string value, bool isSecure) => values[key] = value;
            }
        }

        [Fact]
        public void Draining_mode_is_on_until_turned_off_or_its_timeout_has_passed()
        {
            var store = new Store();
            var start = new DrainingModeStartTime(store);
            var manager = new DrainingModeManager(store, start, new DrainingModeTimeoutMinutes(store));
            Assert.False(manager.IsDrainingModeEnabled());

            manager.EnableDrainingMode(true);
            Assert.True(manager.IsDrainingModeEnabled());

            store.ChangeSettings(w => w.Set(start, DateTime.UtcNow.AddMinutes(-601)));
            Assert.False(manager.IsDrainingModeEnabled());

            manager.EnableDrainingMode(true);
            manager.EnableDrainingMode(false);
            Assert.False(manager.IsDrainingModeEnabled());
        }
    }
}
