/*
 * Lists the Lcid and Delimiter settings of the CSV data source for the V2016P0R54 to V2016P0R55
 * rewrite. The loader upgrader also reuses these keys and this version range.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public class CsvDataSourceSettingsReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.Csv.CsvDataSource, ObmeDor.DataSource.Csv";

        public global::System.Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R54;

        public global::System.Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R55;

        public IEnumerable<string> SettingsToUpgrade => new[] { "Lcid", "Delimiter" };
    }
}
