/*
 * Describes the step from V2016P0R68 to V2016P0R69 for the SageX3DataSource type, in which the
 * "SelectedCompanies" string list becomes a list of option captions.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R69
{
    public class SageX3StringListSettingUpgradeDescriptor : IStringListSettingUpgradeDescriptor
    {
        public string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.SageX3.SageX3DataSource, ObmeDor.DataSource.SageX3"; }
        }
        public Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R68; }
        }
        public Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R69; }
        }
        public IEnumerable<string> SettingsToUpgrade
        {
            // The only key this step converts.
            get { yield return "SelectedCompanies"; }
        }
    }
}
