/*
 * Keeps settings as key-to-string pairs in a public dictionary, so tests can read through the
 * store interface and also inspect or change the values directly.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Tests
{
    // The settings store the settings tests read and write through.
    internal class InMemorySystemSettingsStore : ISystemSettingsStore
    {
        public readonly Dictionary<string, string> Values = new();
        /// <summary>
        /// A key that was never written reads as null.
        /// </summary>
        public string GetSetting(ISetting setting) => Values.TryGetValue(setting.Key, out var v) ? v : null;
        public void RemoveSetting(string key) => Values.Remove(key);
        public void ChangeSettings(Action<ISettingWriter> doChanges) => doChanges(new Writer(Values));
        private class Writer(Dictionary<string, string> values) : ISettingWriter
        {
            /// <summary>
            /// The secure flag is ignored; a write replaces any earlier value under the same key.
            /// </summary>
            public void Write(string key, string value, bool isSecure) => values[key] = value;
        }
    }
}
