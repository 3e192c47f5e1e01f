/*
 * Runs serialized data source resources through JSON upgraders and reads back the upgraded JSON. A
 * resource is an XElement whose JsonString child holds the JSON. JObjectUpgraderAdapter applies an
 * upgrader to that element and writes the result back into the same child. JsonObjectSerializer
 * then parses that child so the tests can read named values.
 */
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P5;
using ObmeDor.UI.Resources.Serialization.Upgraders;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R17;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R58;
using Pelvazo.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class DataSourceResourceUpgradeTests
    {
        /// <summary>
        /// An old serialized data source holding only its type and package id; PACKAGE is replaced
        /// by each test's package id.
        /// </summary>
        private const string OldDataSource =
            "{\"$type\":\"ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel\",\"PackageId\":\"PACKAGE\"}";

        private static JsonObject Upgrade(string packageId)
        {
            var resource = new XElement("Resource", new XElement("JsonString", OldDataSource.Replace("PACKAGE", packageId)));
            // The upgraders are applied in this order, each to the JSON the previous one left in
            // JsonString, so the values read afterwards are those after both upgrades.
            IJObjectUpgrader[] upgraders = { new FromV2022P3DataSourceRetryDefaultsUpgrader(), new FromV2022P4AdjustMinimumDataSourceRetryUpgrader() };
            foreach (var upgrader in upgraders)
            {
                new JObjectUpgraderAdapter(upgrader).Upgrade(resource, null, null);
            }

            return new JsonObjectSerializer().Deserialize(resource.Element("JsonString").Value);
        }

        [Fact]
        public void An_old_data_source_gets_the_retry_settings_of_its_package()
        {
            // A Xero package ends up with retries on, five minutes apart, two times; SQL Server
            // ends up with retries off but still a count of two.
            var xero = Upgrade("Pelvazo.DataSource.Xero");
            Assert.Equal(true, xero.ValueAs<bool>("PipelineRetriesEnabled"));
            Assert.Equal(5, xero.ValueAs<int>("MinutesBetweenRetries"));
            Assert.Equal(2, xero.ValueAs<int>("NumberOfRetries"));

            var sql = Upgrade("Pelvazo.DataSource.MsSqlServer");
            Assert.Equal(false, sql.ValueAs<bool>("PipelineRetriesEnabled"));
            Assert.Equal(2, sql.ValueAs<int>("NumberOfRetries"));
        }

        private static JsonObject UpgradeWith(IJObjectUpgrader upgrader, string dataSource)
        {
            var resource = new XElement("Resource", new XElement("JsonString", dataSource));
            // Only the single given upgrader runs, with null for the adapter's other two
            // arguments, as in Upgrade above.
            new JObjectUpgraderAdapter(upgrader).Upgrade(resource, null, null);
            return new JsonObjectSerializer().Deserialize(resource.Element("JsonString").Value);
        }

        [Fact]
        public void An_old_PostgreSql_data_source_gets_a_connection_summary_headed_by_its_data_source_type()
        {
            var upgraded = UpgradeWith(new FromV2016P0R16PostgreSqlDataSourceLastConnectionTestUpgrader(),
                "{\"$type\":\"ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel\"," +
                "\"TypeProperties\":{\"AssemblyQualifiedName\":\"ObmeDor.DataSource.PostgreSql.PostgreSqlDataSource, ObmeDor.DataSource.PostgreSql\"}," +
                "\"Settings\":{\"$values\":[{\"Key\":\"Host\",\"Value\":\"db\"},{\"Key\":\"Database\",\"Value\":\"sales\"}," +
                "{\"Key\":\"UserName\",\"Value\":\"ann\"},{\"Key\":\"Password\",\"Value\":\"secret\"}]}}");

            // The summary begins with the data source type's short name, taken from the
            // assembly-qualified name in TypeProperties.
            Assert.StartsWith("Type: PostgreSqlDataSource", upgraded.ValueAs<string>("LastTestConnectionTriggerSummary"));
        }

        [Fact]
        public void An_old_NAV_data_source_without_connection_info_or_selected_companies_gets_default_settings()
        {
            // The NAV settings upgrader runs inside the adapter that turns typed properties into
            // the list form of settings.
            var upgraded = UpgradeWith(new TypedPropertiesToListDataSourceSettingsUpgraderAdapter(new DynamicsNavDataSourceSettingsUpgrader()),
                "{\"$type\":\"ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel\"," +
                "\"TypeProperties\":{\"AssemblyQualifiedName\":\"ObmeDor.DataSource.DynamicsNav.DynamicsNavDataSource, ObmeDor.DataSource.DynamicsNav\"," +
                "\"Properties\":{\"$values\":[{\"Key\":\"PrimaryCompany\",\"Value\":\"CRONUS\"}]}}}");

            // Builds a Key-to-Value map from the settings list; ToDictionary throws on a repeated
            // key, so this also shows that each setting appears only once.
            var settings = upgraded.ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values").Values<JsonObject>().ToDictionary(s => s.ValueAs<string>("Key"), s => s["Value"]);
            // Server and Authentication get default values and the existing PrimaryCompany
            // property is carried over, while no SelectedCompanies setting is added when the old
            // data had none.
            Assert.Equal("", settings["Server"]);
            Assert.Equal("Windows", settings["Authentication"]);
            Assert.Equal("CRONUS", settings["PrimaryCompany"]);
            Assert.False(settings.ContainsKey("SelectedCompanies"));
        }
    }
}
