/*
 * Names the ADO data source type whose saved DataProviderId and RowsLimitPosition settings are
 * wrapped in a caption option when a model moves from V2016P0R54 to V2016P0R55.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public class AdoDataSourceSettingsReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.Ado.AdoDataSource, ObmeDor.DataSource.Ado";

        public global::System.Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R54;

        public global::System.Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R55;

        public IEnumerable<string> SettingsToUpgrade => new[] { "DataProviderId", "RowsLimitPosition" };
    }
}
