/*
 * Supplies data only, with no logic: the DynamicsAx6 data source type, the V2016P0R70 to
 * V2016P0R71 step, and which of its string-list settings are in scope.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R69;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R71
{
    public class DynamicsAx6StringListSettingUpgradeDescriptor : IStringListSettingUpgradeDescriptor
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, ObmeDor.DataSource.DynamicsAx6";

        public Version FromVersion => LegacyModellerVersion.V2016P0R70;

        public Version ToVersion => LegacyModellerVersion.V2016P0R71;

        public IEnumerable<string> SettingsToUpgrade
        {
            // Only SelectedCompanies is listed, and each enumeration yields that single name.
            get { yield return "SelectedCompanies"; }
        }
    }
}
