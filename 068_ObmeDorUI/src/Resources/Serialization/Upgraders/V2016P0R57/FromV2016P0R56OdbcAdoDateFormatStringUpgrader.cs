/*
 * Adds a default DateTimeFormatString entry to the settings of ODBC and ADO data sources when
 * moving from V2016P0R56 to V2016P0R57. CanUpgrade matches a data source's assembly-qualified type
 * name against a fixed set. Upgrade edits the passed JSON array in place and adds at most one
 * key/value object. The step keeps no per-call state.
 */
using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.Serialization.Upgraders.Legacy;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R57
{
    public class FromV2016P0R56OdbcAdoDateFormatStringUpgrader : ILegacyNewDataSourceSettingsUpgrader
    {
        /// <summary>
        /// The lookup is an exact, case-sensitive match on the whole type-and-assembly string,
        /// because HashSet&lt;string&gt; uses the default ordinal string comparer here.
        /// </summary>
        private static readonly HashSet<string> SupportedDataTypes = new HashSet<string>
        {
            "ObmeDor.Source.Odbc.OdbcDataSource, ObmeDor.Source.Odbc",
            "ObmeDor.DataSource.Ado.AdoDataSource, ObmeDor.DataSource.Ado"
        };

        private const string DateTimeFormatStringKey = "DateTimeFormatString";

        public global::System.Version FromVersion
        {
            get {
                return LegacyModellerVersion.V2016P0R56;
            }
        }

        public global::System.Version ToVersion
        {
            get {
                return LegacyModellerVersion.V2016P0R57;
            }
        }

        public void Upgrade(JsonArray settings)
        {
            // An existing entry is left as it is, which keeps a format the user already set and
            // stops repeated upgrades from adding a duplicate key.
            if (settings.Values<JsonObject>().Any(s => s.ValueAs<string>("Key") == DateTimeFormatStringKey))
            {
                return;
            }

            // The new entry uses the same Key/Value object shape that the check above searches, so
            // a later run will find it.
            var dateTimeFormatStringSetting = new JsonObject()
            {
                ["Key"] = DateTimeFormatStringKey,
                ["Value"] = "yyyy-MM-ddTHH:mm:ss.fff"
            };

            settings.Add(dateTimeFormatStringSetting);
        }

        /// <summary>
        /// Upgrade itself never checks the data source type, so this name test is the only type
        /// filter in the class.
        /// </summary>
        public bool CanUpgrade(string dataSourceQualifiedClassName)
        {
            return SupportedDataTypes.Contains(dataSourceQualifiedClassName);
        }
    }
}
