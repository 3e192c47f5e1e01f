/*
 * Supplies the CsvDataSource type name and its summary labels for the generic upgrader; both lists
 * share the stored-file, location and hash labels, and only test-connection summaries also yield
 * UserName and Password.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
    public class CsvSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.Csv.CsvDataSource, ObmeDor.DataSource.Csv";

        public IEnumerable<string> TestConnectionSettings() =>
            new[]
            {
                "UseStoredFile",
                "FileLocation",
                "StoredFileHash",
                "UserName",
                "Password"
            };

        public IEnumerable<string> RefreshSchemaSettings() =>
            new[]
            {
                "UseStoredFile",
                "FileLocation",
                "StoredFileHash"
            };
    }
}
