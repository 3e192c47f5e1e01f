/*
 * Collects every written setting in memory in write order, keeping duplicates, so callers can
 * inspect what WriteTo produced.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Settings.New
{
    class SimpleSettingsWriter : ISettingWriter
    {
        private readonly List<Setting> _settings = new List<Setting>();

        public void Write(string key, string value, bool isSecure)
        {
            _settings.Add(new Setting(key, value, isSecure));
        }

        public IEnumerable<Setting> Settings => _settings;
    }
}
