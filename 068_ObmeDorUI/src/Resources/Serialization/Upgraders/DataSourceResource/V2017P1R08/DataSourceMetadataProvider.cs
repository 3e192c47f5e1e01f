/*
 * Loads the bundled setting metadata for a data source named by its assembly-qualified type name.
 * GetMetadata maps that name to a short data source name through a fixed dictionary and builds an
 * embedded resource path from it. It then reads that resource from this class's own assembly as a
 * string and deserializes it into UDataSourceMetadataModel. The dictionary is the only state, and
 * the code only ever reads from it, so repeated calls behave the same.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Reflection;
using Pelvazo.Reflection;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08
{
    internal class DataSourceMetadataProvider
    {
        public UDataSourceMetadataModel GetMetadata(string dataSourceAssemblyName)
        {
            // The dictionary indexer throws KeyNotFoundException for a name that is not in the
            // table and ArgumentNullException for null, so only the listed data sources can be
            // looked up.
            var dataSourceName = _assemblyToDataSourceName[dataSourceAssemblyName];
            // For example, the Csv entry yields a resource name ending in
            // DataSourceMetadata.CsvDataSource.metadata.json under the V2017P1R08 folder path.
            var resourceString =
                typeof(DataSourceMetadataProvider).Assembly.GetEmbeddedResourceString(
                    "Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08.DataSourceMetadata." +
                    dataSourceName + ".metadata.json");

            // StringEnumConverter lets each setting's Type be written in the JSON as the name of a
            // USettingType member rather than only as its number.
            return JsonConvert.DeserializeObject<UDataSourceMetadataModel>(resourceString, new StringEnumConverter());
        }

        #region Fields

        /// <summary>
        /// Keys are in "type, assembly" form and values are the base names of the metadata files.
        /// The ODataAzureMarketplace entry maps to ODataDataSource, so it shares the OData
        /// metadata. Lookups use the default comparer, so case must match exactly.
        /// </summary>
        private readonly Dictionary<string, string> _assemblyToDataSourceName = new Dictionary<string, string>
        {
            {
                "ObmeDor.DataSource.Acumatica.AcumaticaDataSource, ObmeDor.DataSource.Acumatica",
                "AcumaticaDataSource"
            },
            {"ObmeDor.DataSource.Ado.AdoDataSource, ObmeDor.DataSource.Ado", "AdoDataSource"},
            {"ObmeDor.DataSource.AzureSql.AzureSqlDataSource, ObmeDor.DataSource.AzureSql", "AzureSqlDataSource"},
            {"ObmeDor.DataSource.Csv.CsvDataSource, ObmeDor.DataSource.Csv", "CsvDataSource"},
            {"ObmeDor.DataSource.DB2.Db2DataSource, ObmeDor.DataSource.DB2", "Db2DataSource"},
            {"ObmeDor.DataSource.DynamicsAx5.DynamicsAx5DataSource, ObmeDor.DataSource.DynamicsAx5", "DynamicsAx5DataSource"},
            {"ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, ObmeDor.DataSource.DynamicsAx6", "DynamicsAx6DataSource"},
            {"ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, ObmeDor.DataSource.DynamicsAx7", "DynamicsAx7DataSource"},
            {"ObmeDor.DataSource.DynamicsCrm.DynamicsCrmDataSource, ObmeDor.DataSource.DynamicsCrm", "DynamicsCrmDataSource"},
            {"ObmeDor.DataSource.DynamicsNav.DynamicsNavDataSource, ObmeDor.DataSource.DynamicsNav", "DynamicsNavDataSource"},
            {"ObmeDor.DataSource.Excel.ExcelDataSource, ObmeDor.DataSource.Excel", "ExcelDataSource"},
            {"ObmeDor.DataSource.Informix.InformixDataSource, ObmeDor.DataSource.Informix", "InformixDataSource"},
            {"ObmeDor.DataSource.MsSqlServer.MsSqlServerDataSource, ObmeDor.DataSource.MsSqlServer", "MsSqlServerDataSource"},
            {"ObmeDor.DataSource.MySql.MySqlDataSource, ObmeDor.DataSource.MySql", "MySqlDataSource"},
            {"ObmeDor.DataSource.OData.ODataDataSource, ObmeDor.DataSource.OData", "ODataDataSource"},
            {
                "ObmeDor.DataSource.ODataAzureMarketplace.ODataAzureMarketplaceDataSource, ObmeDor.DataSource.ODataAzureMarketplace",
                "ODataDataSource"
            },
            {"ObmeDor.DataSource.Odbc.OdbcDataSource, ObmeDor.DataSource.Odbc", "OdbcDataSource"},
            {"ObmeDor.DataSource.Oracle.OracleAdoDataSource, ObmeDor.DataSource.Oracle", "OracleAdoDataSource"},
            {"ObmeDor.DataSource.PostgreSql.PostgreSqlDataSource, ObmeDor.DataSource.PostgreSql", "PostgreSqlDataSource"},
            {"ObmeDor.DataSource.Salesforce.RssSalesforceDataSource, ObmeDor.DataSource.Salesforce", "RssSalesforceDataSource"},
            {"ObmeDor.DataSource.Sage300.Sage300DataSource, ObmeDor.DataSource.Sage300", "Sage300DataSource"},
            {"ObmeDor.DataSource.Sage500.Sage500DataSource, ObmeDor.DataSource.Sage500", "Sage500DataSource"},
            {"ObmeDor.DataSource.SageX3.MsSqlServer.SageX3DataSource, ObmeDor.DataSource.SageX3.MsSqlServer", "SageX3DataSource"},
            {"ObmeDor.DataSource.SageX3Oracle.SageX3OracleDataSource, ObmeDor.DataSource.SageX3Oracle", "SageX3OracleDataSource"},
            {"ObmeDor.DataSource.SQLite.SQLiteDataSource, ObmeDor.DataSource.SQLite", "SQLiteDataSource"},
            {"ObmeDor.DataSource.Toggl.TogglDataSource, ObmeDor.DataSource.Toggl", "TogglDataSource"},
            {"ObmeDor.DataSource.Vertica.VerticaDataSource, ObmeDor.DataSource.Vertica", "VerticaDataSource"},
            {"ObmeDor.DataSource.Zendesk.ZendeskDataSource, ObmeDor.DataSource.Zendesk", "ZendeskDataSource"},
        };

        #endregion
    }
}
