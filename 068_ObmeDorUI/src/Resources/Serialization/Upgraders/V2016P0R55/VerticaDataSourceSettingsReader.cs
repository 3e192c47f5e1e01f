/*
 * Marks only the Schema setting of the Vertica data source for wrapping in a caption option when
 * models move from V2016P0R54 to V2016P0R55.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public class VerticaDataSourceSettingsReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.Vertica.VerticaDataSource, ObmeDor.DataSource.Vertica";

        public global::System.Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R54;

        public global::System.Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R55;

        public IEnumerable<string> SettingsToUpgrade => new[] { "Schema" };
    }
}
