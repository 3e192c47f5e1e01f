/*
 * Supplies the Db2DataSource type name and summary labels for the generic upgrader;
 * test-connection summaries yield only Server, Database and UserName, so no Password entry is
 * produced.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
    public class Db2SettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.DB2.Db2DataSource, ObmeDor.DataSource.DB2";

        public IEnumerable<string> TestConnectionSettings() =>
            new[]
            {
                "Server",
                "Database",
                "UserName",
            };

        public IEnumerable<string> RefreshSchemaSettings() =>
            new[]
            {
                "Server",
                "Database"
            };
    }

}
