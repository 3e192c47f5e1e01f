/*
 * Runs two settings upgraders against an in-memory ISystemSettingsStore. The legacy-features
 * upgrader turns on every toggle with no stored value but leaves one already written as false.
 * SettingsUpgrader copies values from the old application settings only into system settings that
 * hold none.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class SettingsUpgradersTests
    {
        /// <summary>
        /// Holds plain strings by setting key. isSecure is ignored, and a missing key reads as
        /// null, which means unset.
        /// </summary>
        private class Store : ISystemSettingsStore
        {
            public readonly Dictionary<string, string> Values = new();
            public string GetSetting(ISetting setting) => Values.TryGetValue(setting.Key, out var v) ? v : null;
            public void RemoveSetting(string key) => Values.Remove(key);
            public void ChangeSettings(Action<ISettingWriter> doChanges) => doChanges(new Writer(Values));
            /// <summary>
            /// Writes go straight into the store's dictionary, so a change is visible as soon as
            /// ChangeSettings returns.
            /// </summary>
            private class Writer(Dictionary<string, string> values) : ISettingWriter
            {
                public void Write(string key, string value, bool isSecure) => values[key] = value;
            }
        }

        [Fact]
        public void Unset_legacy_toggles_are_turned_on_and_one_an_administrator_set_off_stays_off()
        {
            var store = new Store();
            var features = new LegacyFeatures(new LegacyKpis(store), new LegacyScorecards(store), new LegacySlicers(store),
                                              new LegacyCubeConfigurations(store), new LegacyReportingServicesReports(store), new LegacyDeployToCube(store));
            // A stored false marks an administrator's choice, which is different from having no
            // value at all.
            store.ChangeSettings(w => features.LegacySlicers.WriteTo(w, false));

            new LegacyFeaturesUpgrader(features, store).EnableLegacyFeatures();

            Assert.True(features.LegacyKpis.Value);
            Assert.True(features.LegacyDeployToCube.Value);
            Assert.False(features.LegacySlicers.Value);
        }

        [Fact]
        public void Older_settings_are_carried_into_system_settings_that_hold_no_value()
        {
            var store = new Store();
            var drillThrough = new DrillThroughRowLimit(store);
            var namedSet = new NamedSetCellLimit(store);
            // Named set already holds 70, so the old 40 is ignored. Drill-through holds nothing,
            // so the old 900 is carried over.
            store.ChangeSettings(w => namedSet.WriteTo(w, 70));
            var old = new SimpleApplicationSettings { DrillThroughRowLimit = 900, NamedSetCellLimit = 40 };

            new SettingsUpgrader(old, new IVisibleSystemSetting[] { drillThrough, namedSet }, store).Upgrade();

            // 900u because this setting's value is unsigned.
            Assert.Equal(900u, drillThrough.Value);
            Assert.Equal(70, namedSet.Value);
        }
    }
}
