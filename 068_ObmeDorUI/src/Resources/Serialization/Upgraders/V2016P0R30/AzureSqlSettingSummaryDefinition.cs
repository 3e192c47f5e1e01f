/*
 * Supplies the AzureSqlDataSource type name and the labels the generic summary upgrader extracts:
 * five for test-connection summaries, and only Server and Database for refresh-schema summaries.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
    public class AzureSqlSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.AzureSql.AzureSqlDataSource, ObmeDor.DataSource.AzureSql";

        public IEnumerable<string> TestConnectionSettings() =>
            new[]
            {
                "Server",
                "Authentication",
                "UserName",
                "Password",
                "Database"
            };

        public IEnumerable<string> RefreshSchemaSettings() =>
            new[]
            {
                "Server",
                "Database"
            };
    }

}
