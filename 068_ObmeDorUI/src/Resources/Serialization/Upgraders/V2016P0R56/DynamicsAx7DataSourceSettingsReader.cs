/*
 * Describes a settings upgrade step for the DynamicsAx7 data source type only, from V2016P0R55 to
 * V2016P0R56, by naming the dictionary settings it covers. The class holds no state and converts
 * nothing itself: every member returns a fixed value.
 */
using System.Collections.Generic;

using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R56
{
    public class DynamicsAx7DataSourceSettingsReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, ObmeDor.DataSource.DynamicsAx7"; }
        }

        public global::System.Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R55; }
        }

        public global::System.Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R56; }
        }

        /// <summary>
        /// Each enumeration lazily yields the same two setting names in this order.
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
