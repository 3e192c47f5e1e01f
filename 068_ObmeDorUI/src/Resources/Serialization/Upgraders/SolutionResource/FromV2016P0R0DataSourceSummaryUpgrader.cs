/*
 * Replaces data source type names with package ids in every DataSourceSummary under DataSources,
 * moving from 2017.0 to 2017.1. Unlike the SolutionResource upgraders it checks no resource type,
 * so any resource with that structure is changed. For each summary, TypeName becomes a PackageId
 * element, and each string under CompatibleDataSourceTypes is mapped through PackageNames.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.SolutionResource
{
    public class FromV2016P0R0DataSourceSummaryUpgrader : ResourceUpgrade
    {
        #region Overrides

        public override Version FromVersion
        {
            get { return new Version("2017.0"); }
        }


        public override Version ToVersion
        {
            get { return new Version("2017.1"); }
        }


        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // The null-conditional leaves resources without a DataSources element untouched.
            IEnumerable<XElement> dataSourceSummaries = resourceXml.GetElement("DataSources")?.GetElements("DataSourceSummary");

            if (dataSourceSummaries != null)
            {
                foreach (var dataSource in dataSourceSummaries)
                {
                    UpgradeDataSource(dataSource);
                }
            }

            return new ResourceUpgradeResult(resourceXml);
        }


        private static void UpgradeDataSource(XElement dataSource)
        {
            // TypeName is converted first, and the compatible types after it; the two steps touch
            // different elements.
            ReplaceTypeNameWithPackageId(dataSource);
            UpgradeCompatibleDataSources(dataSource);
        }


        private static void UpgradeCompatibleDataSources(XElement dataSource)
        {
            // Every summary ends up with a CompatibleDataSourceTypes element, because a missing
            // one is added empty and so leaves nothing to map.
            foreach (var item in EnsureCompatibleTypesElementExists(dataSource).GetElements("string"))
            {
                // Each value must be a key of PackageNames; the indexer throws
                // KeyNotFoundException for any other value.
                item.Value = PackageNames[item.Value];
            }
        }


        private static XElement EnsureCompatibleTypesElementExists(XElement dataSource)
        {
            XElement strings = dataSource.GetElement("CompatibleDataSourceTypes");

            if (strings == null)
            {
                strings = new XElement("CompatibleDataSourceTypes");
                dataSource.Add(strings);
            }

            return strings;
        }


        /// <summary>
        /// Maps old type names to package ids using case-sensitive keys, e.g. "CsvDataSource" to
        /// "DataSource.Csv". Most ids are "DataSource." plus the name without its DataSource
        /// suffix, but some differ, such as "SageX3DataSource" to "DataSource.SageX3.MsSqlServer".
        /// </summary>
        private static readonly IDictionary<string, string> PackageNames = new Dictionary<string, string>
        {
            {"AdoDataSource", "DataSource.Ado"},
            {"OdbcDataSource", "DataSource.Odbc"},
            {"SQLiteDataSource", "DataSource.SQLite"},
            {"PostgreSqlDataSource", "DataSource.PostgreSql"},
            {"Db2DataSource", "DataSource.DB2"},
            {"MySqlDataSource", "DataSource.MySql"},
            {"ODataDataSource", "DataSource.OData"},
            {"OracleAdoDataSource", "DataSource.Oracle"},
            {"TogglDataSource", "DataSource.Toggl"},
            {"ExcelDataSource", "DataSource.Excel"},
            {"ZendeskDataSource", "DataSource.Zendesk"},
            {"VerticaDataSource", "DataSource.Vertica"},
            {"CsvDataSource", "DataSource.Csv"},
            {"RssSalesforceDataSource", "DataSource.Salesforce"},
            {"AzureSqlDataSource", "DataSource.AzureSql"},
            {"MsSqlServerDataSource", "DataSource.MsSqlServer"},
            {"DynamicsCrmDataSource", "DataSource.DynamicsCrm"},
            {"DynamicsAx5DataSource", "DataSource.DynamicsAx5"},
            {"DynamicsAx6DataSource", "DataSource.DynamicsAx6"},
            {"DynamicsAx7DataSource", "DataSource.DynamicsAx7"},
            {"DynamicsNavDataSource", "DataSource.DynamicsNav"},
            {"GoogleAnalyticsDataSource", "DataSource.GoogleAnalytics"},
            {"SageX3DataSource", "DataSource.SageX3.MsSqlServer"},
            {"SageX3OracleDataSource", "DataSource.SageX3Oracle"},
            {"SageX3CloudDataSource", "DataSource.SageX3.Cloud"},
            {"Sage300DataSource", "DataSource.Sage300"},
            {"Sage500DataSource", "DataSource.Sage500"},
            {"InformixDataSource", "DataSource.Informix"},
            {"AcumaticaDataSource", "DataSource.Acumatica"},
            {"JsonDataSource", "DataSource.Json"},
            {"XmlDataSource", "DataSource.Xml"}
        };


        /// <summary>
        /// Example: &lt;TypeName&gt;CsvDataSource&lt;/TypeName&gt; becomes
        /// &lt;PackageId&gt;DataSource.Csv&lt;/PackageId&gt;. Inserting before removing keeps the
        /// new element at TypeName's position among its siblings. Summaries without TypeName are
        /// left as they are.
        /// </summary>
        private static void ReplaceTypeNameWithPackageId(XElement dataSource)
        {
            var typeName = dataSource.GetElement("TypeName");
            if (typeName != null)
            {
                var typeNameString = typeName.Value;
                var packageId = new XElement("PackageId");
                packageId.Value = PackageNames[typeNameString];
                typeName.AddBeforeSelf(packageId);
                typeName.Remove();
            }
        }

        #endregion
    }
}
