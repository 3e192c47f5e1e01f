/*
 * Marks the RowsLimitPosition setting of the ODBC data source, whose type name sits under
 * ObmeDor.Source, for wrapping in a caption option from V2016P0R54 to V2016P0R55.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public class OdbcDataSourceSettingsReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName => "ObmeDor.Source.Odbc.OdbcDataSource, ObmeDor.Source.Odbc";

        public global::System.Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R54;

        public global::System.Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R55;

        public IEnumerable<string> SettingsToUpgrade => new[] { "RowsLimitPosition" };
    }
}
