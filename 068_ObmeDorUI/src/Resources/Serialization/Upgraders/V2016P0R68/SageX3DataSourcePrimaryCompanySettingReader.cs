/*
 * Supplies the SageX3DataSource type name, the version step from V2016P0R67 to V2016P0R68 and the
 * one setting key in that step, exposed through IDictionaryDataSourceSettingsReader.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R68
{
    public class SageX3DataSourcePrimaryCompanySettingReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.SageX3.SageX3DataSource, ObmeDor.DataSource.SageX3"; }
        }
        public Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R67; }
        }
        public Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R68; }
        }
        public IEnumerable<string> SettingsToUpgrade
        {
            // A single yield, so the sequence always holds exactly "PrimaryCompany".
            get { yield return "PrimaryCompany"; }
        }
    }
}
