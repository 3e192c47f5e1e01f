/*
 * Declares one settings-upgrade step for a single data source type, moving from V2016P0R57 to
 * V2016P0R58, and names the setting keys that step covers.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R58
{
    public class DynamicsNavDataSourceSettingsCaptionUpgrader : ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55.IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsNav.DynamicsNavDataSource, ObmeDor.DataSource.DynamicsNav";

        public global::System.Version FromVersion => LegacyModellerVersion.V2016P0R57;

        public global::System.Version ToVersion => LegacyModellerVersion.V2016P0R58;

        /// <summary>
        /// The iterator yields five keys in a fixed order, and each new enumeration starts again
        /// from the first key.
        /// </summary>
        public IEnumerable<string> SettingsToUpgrade
        {
            get
            {
                yield return "Server";
                yield return "Authentication";
                yield return "Database";
                yield return "CaptionLanguage";
                yield return "Version";
            }
        }
    }
}
