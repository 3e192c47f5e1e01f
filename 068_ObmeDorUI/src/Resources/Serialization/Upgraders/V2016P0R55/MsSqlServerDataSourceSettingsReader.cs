/*
 * Targets the MsSqlServer data source type and its Server, Authentication and Database settings,
 * the same keys as Azure SQL, for the V2016P0R54 to V2016P0R55 caption-option rewrite.
 */
using System.Collections.Generic;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public class MsSqlServerDataSourceSettingsReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName
            => "ObmeDor.DataSource.MsSqlServer.MsSqlServerDataSource, ObmeDor.DataSource.MsSqlServer";

        public global::System.Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R54;

        public global::System.Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R55;

        public IEnumerable<string> SettingsToUpgrade => new[] { "Server", "Authentication", "Database" };
    }
}
