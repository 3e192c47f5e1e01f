/*
 * Four definitions, one each for a SQLite, Toggl, Vertica and Zendesk data source, each pairing an
 * assembly-qualified type name with the setting names used for its test-connection summary and its
 * refresh-schema summary. The classes hold no state, and their lists are fixed.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
    public class SQLiteSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
    {
        /// <summary>
        /// The name has the "Namespace.Type, Assembly" form that identifies the data source.
        /// </summary>
        public string DataSourceTypeName => "ObmeDor.DataSource.SQLite.SQLiteDataSource, ObmeDor.DataSource.SQLite";
        /// <summary>
        /// An iterator, so the names are produced lazily and in the order written.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<string> TestConnectionSettings()
        {
            yield return "Database";
        }
        public global::System.Collections.Generic.IEnumerable<string> RefreshSchemaSettings()
        {
            yield return "Database";
        }
    }

    public class TogglSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.Toggl.TogglDataSource, ObmeDor.DataSource.Toggl";
        /// <summary>
        /// Three names describe a Toggl connection test, while refresh-schema takes none.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<string> TestConnectionSettings()
        {
            yield return "ApiToken";
            yield return "StartDate";
            yield return "EndDate";
        }
        public global::System.Collections.Generic.IEnumerable<string> RefreshSchemaSettings()
        {
            // An empty list gives callers an empty sequence, which is what they get when iterating
            // an iterator that yields nothing.
            return new global::System.Collections.Generic.List<string>();
        }
    }

    public class VerticaSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.Vertica.VerticaDataSource, ObmeDor.DataSource.Vertica";
        public global::System.Collections.Generic.IEnumerable<string> TestConnectionSettings()
        {
            yield return "Server";
            yield return "Database";
            yield return "UserName";
            yield return "Password";
            yield return "Port";
            yield return "Schema";
        }

        public global::System.Collections.Generic.IEnumerable<string> RefreshSchemaSettings()
        {
            // Refresh-schema uses three of the six test-connection names, in a different order.
            yield return "Database";
            yield return "Server";
            yield return "Schema";
        }
    }

    public class ZendeskSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.Zendesk.ZendeskDataSource, ObmeDor.DataSource.Zendesk";
        public global::System.Collections.Generic.IEnumerable<string> TestConnectionSettings()
        {
            // Zendesk tests with three names, and its refresh-schema list below is empty.
            yield return "Domain";
            yield return "UserName";
            yield return "Password";
        }
        public global::System.Collections.Generic.IEnumerable<string> RefreshSchemaSettings()
        {
            return new global::System.Collections.Generic.List<string>();
        }
    }
}
