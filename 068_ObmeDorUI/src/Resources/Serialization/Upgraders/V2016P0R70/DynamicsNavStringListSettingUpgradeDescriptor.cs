/*
 * Describes the step from V2016P0R69 to V2016P0R70 for the DynamicsNavDataSource type. In this
 * step the "SelectedCompanies" string list is converted into option captions, using the upgraders
 * from V2016P0R69.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R69;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R70
{
    public class DynamicsNavStringListSettingUpgradeDescriptor : IStringListSettingUpgradeDescriptor
    {
        public string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.DynamicsNav.DynamicsNavDataSource, ObmeDor.DataSource.DynamicsNav"; }
        }
        public Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R69; }
        }
        public Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R70; }
        }
        public IEnumerable<string> SettingsToUpgrade
        {
            // One yield, so "SelectedCompanies" is the only setting converted.
            get { yield return "SelectedCompanies"; }
        }
    }
}
