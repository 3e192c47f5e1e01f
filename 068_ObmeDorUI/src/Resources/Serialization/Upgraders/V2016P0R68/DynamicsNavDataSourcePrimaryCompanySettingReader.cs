/*
 * Supplies the DynamicsNavDataSource type name, the version step from V2016P0R67 to V2016P0R68,
 * and the setting keys that step covers, for use through IDictionaryDataSourceSettingsReader.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R68
{
    public class DynamicsNavDataSourcePrimaryCompanySettingReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.DynamicsNav.DynamicsNavDataSource, ObmeDor.DataSource.DynamicsNav"; }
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
            // An iterator with one yield, so every enumeration gives just "PrimaryCompany".
            get { yield return "PrimaryCompany"; }
        }
    }
}
