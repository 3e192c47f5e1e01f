using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal
{
    /// <summary>
    /// ApplicationUpgrader's ISettingsUpgrader ("upgrades the stored settings"): the older application settings
    /// (IApplicationSettings, the Config table rows) are carried into the system settings of the same name that
    /// hold no value yet, in the invariant text the newer settings store; a system setting that already holds a
    /// value keeps it.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ISettingsUpgrader) })]
    public class SettingsUpgrader : ISettingsUpgrader
    {
        private readonly IApplicationSettings _applicationSettings;
        private readonly IEnumerable<IVisibleSystemSetting> _systemSettings;
        private readonly ISystemSettingsStore _store;

        public SettingsUpgrader(IApplicationSettings applicationSettings, IEnumerable<IVisibleSystemSetting> systemSettings, ISystemSettingsStore store)
        {
            _applicationSettings = applicationSettings;
            _systemSettings = systemSettings;
            _store = store;
        }

        public void Upgrade()
        {
            var toCarry = (from setting in _systemSettings
                           let property = typeof(IApplicationSettings).GetProperty(setting.Key)
                           where property != null && setting.StoredValue == null
                           let value = Convert.ToString(property.GetValue(_applicationSettings), CultureInfo.InvariantCulture)
                           where value != null
                           select new { setting, value }).ToList();
            if (toCarry.Count == 0)
                return;
            _store.ChangeSettings(writer => toCarry.ForEach(s => writer.Write(s.setting.Key, s.value, s.setting.IsSecureSetting)));
        }
    }
}
