/*
 * Reuses the V2016P0R55 reader contract for the next step, V2016P0R55 to V2016P0R56. It names the
 * DynamicsAx6 data source and its MsSqlAuthentication and AxVersion settings.
 */
using System.Collections.Generic;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R56
{
    public class DynamicsAx6DataSourceSettingsReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, ObmeDor.DataSource.DynamicsAx6";

        public global::System.Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R55;

        public global::System.Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R56;

        /// <summary>
        /// The iterator yields the two keys in this order each time the sequence is enumerated.
        /// </summary>
        public IEnumerable<string> SettingsToUpgrade
        {
            get
            {
                yield return "MsSqlAuthentication";
                yield return "AxVersion";
            }
        }
    }
}
