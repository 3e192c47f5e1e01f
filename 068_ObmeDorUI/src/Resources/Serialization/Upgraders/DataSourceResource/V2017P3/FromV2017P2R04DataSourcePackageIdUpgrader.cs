/*
 * Replaces the TypeProperties object of a serialized SDataSource with a flat PackageId string when
 * moving from V2017P2R04 to V2017P3. Upgrade reads the AssemblyQualifiedName stored inside
 * TypeProperties, looks it up in a static table of known data source types and writes the matching
 * package name. It then removes TypeProperties, so the old type name survives only as PackageId.
 * The table is shared by all instances and only read. Downgrade throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P3
{
    public class FromV2017P2R04DataSourcePackageIdUpgrader : IJObjectUpgrader
    {
        /// <summary>
        /// Keys are in "type, assembly" form, and their assembly part is the DataSource.X name
        /// rather than the ObmeDor.DataSource.X names used by DataSourceMetadataProvider. Each
        /// value is exactly the assembly part of its key; for example, the SageX3 entry maps to
        /// DataSource.SageX3.MsSqlServer. The Json and Xml entries have types outside the ObmeDor
        /// namespace. Lookups need an exact, case-sensitive match. The V2017P5 to V2017P6 step
        /// later adds a Pelvazo prefix to these values.
        /// </summary>
        private static readonly IDictionary<string, string> PackageNames = new Dictionary<string, string>
        {
            {"ObmeDor.DataSource.Ado.AdoDataSource, DataSource.Ado", "DataSource.Ado"},
            {"ObmeDor.DataSource.Odbc.OdbcDataSource, DataSource.Odbc", "DataSource.Odbc"},
            {"ObmeDor.DataSource.SQLite.SQLiteDataSource, DataSource.SQLite", "DataSource.SQLite"},
            {"ObmeDor.DataSource.PostgreSql.PostgreSqlDataSource, DataSource.PostgreSql", "DataSource.PostgreSql"},
            {"ObmeDor.DataSource.DB2.Db2DataSource, DataSource.DB2", "DataSource.DB2"},
            {"ObmeDor.DataSource.MySql.MySqlDataSource, DataSource.MySql", "DataSource.MySql"},
            {"ObmeDor.DataSource.OData.ODataDataSource, DataSource.OData", "DataSource.OData"},
            {"ObmeDor.DataSource.Oracle.OracleAdoDataSource, DataSource.Oracle", "DataSource.Oracle"},
            {"ObmeDor.DataSource.Toggl.TogglDataSource, DataSource.Toggl", "DataSource.Toggl"},
            {"ObmeDor.DataSource.Excel.ExcelDataSource, DataSource.Excel", "DataSource.Excel"},
            {"ObmeDor.DataSource.Zendesk.ZendeskDataSource, DataSource.Zendesk", "DataSource.Zendesk"},
            {"ObmeDor.DataSource.Vertica.VerticaDataSource, DataSource.Vertica", "DataSource.Vertica"},
            {"ObmeDor.DataSource.Csv.CsvDataSource, DataSource.Csv", "DataSource.Csv"},
            {"ObmeDor.DataSource.Salesforce.RssSalesforceDataSource, DataSource.Salesforce", "DataSource.Salesforce"},
            {"ObmeDor.DataSource.AzureSql.AzureSqlDataSource, DataSource.AzureSql", "DataSource.AzureSql"},
            {"ObmeDor.DataSource.MsSqlServer.MsSqlServerDataSource, DataSource.MsSqlServer", "DataSource.MsSqlServer"},
            {"ObmeDor.DataSource.DynamicsCrm.DynamicsCrmDataSource, DataSource.DynamicsCrm", "DataSource.DynamicsCrm"},
            {"ObmeDor.DataSource.DynamicsAx5.DynamicsAx5DataSource, DataSource.DynamicsAx5", "DataSource.DynamicsAx5"},
            {"ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, DataSource.DynamicsAx6", "DataSource.DynamicsAx6"},
            {"ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, DataSource.DynamicsAx7", "DataSource.DynamicsAx7"},
            {"ObmeDor.DataSource.DynamicsNav.DynamicsNavDataSource, DataSource.DynamicsNav", "DataSource.DynamicsNav"},
            {"ObmeDor.DataSource.GoogleAnalytics.GoogleAnalyticsDataSource, DataSource.GoogleAnalytics", "DataSource.GoogleAnalytics"},
            {"ObmeDor.DataSource.SageX3.MsSqlServer.SageX3DataSource, DataSource.SageX3.MsSqlServer", "DataSource.SageX3.MsSqlServer"},
            {"ObmeDor.DataSource.SageX3Oracle.SageX3OracleDataSource, DataSource.SageX3Oracle", "DataSource.SageX3Oracle"},
            {"ObmeDor.DataSource.SageX3.Cloud.SageX3CloudDataSource, DataSource.SageX3.Cloud", "DataSource.SageX3.Cloud"}, 
            {"ObmeDor.DataSource.Sage300.Sage300DataSource, DataSource.Sage300", "DataSource.Sage300"}, 
            {"ObmeDor.DataSource.Sage500.Sage500DataSource, DataSource.Sage500", "DataSource.Sage500"}, 
            {"ObmeDor.DataSource.Informix.InformixDataSource, DataSource.Informix", "DataSource.Informix"}, 
            {"ObmeDor.DataSource.Acumatica.AcumaticaDataSource, DataSource.Acumatica", "DataSource.Acumatica"},
            {"DataSource.Json.JsonDataSource, DataSource.Json", "DataSource.Json"},
            {"DataSource.Xml.XmlDataSource, DataSource.Xml", "DataSource.Xml"}
        };

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The upgrade expects the object to carry a TypeProperties object with an
            // AssemblyQualifiedName inside it.
            var typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            var oldPackageId = typeProperties.ValueAs<string>("AssemblyQualifiedName");
            // For example "ObmeDor.DataSource.Csv.CsvDataSource, DataSource.Csv" becomes
            // "DataSource.Csv"; an unknown name is copied across unchanged.
            json["PackageId"] = PackageNames.Get(oldPackageId) ?? oldPackageId;
            // Runs only after PackageId has been written, because the old name is read from this
            // object. Once it is removed, the original type name cannot be rebuilt, which is one
            // reason downgrading is not offered.
            json.Remove("TypeProperties");
        }

        /// <summary>
        /// Only SDataSource objects are changed; settings collections and other classes pass
        /// through untouched.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == SerializationModel.SDataSource.ClassName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }

        public Version FromVersion { get { return DataSourceResourceVersion.V2017P2R04; } }
        public Version ToVersion { get { return DataSourceResourceVersion.V2017P3; } }
    }
}
