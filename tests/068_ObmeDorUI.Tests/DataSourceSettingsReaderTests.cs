/*
 * Tests that the settings upgrader turns a stored key/value list into connector settings. A
 * deserialized ConnectionInfo entry is read into six named settings. When that entry is absent,
 * the same six names come back with null values.
 */
using GarmeFen.Core.Resources;
using System.Linq;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R48;
using Pelvazo.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class DataSourceSettingsReaderTests
    {
        [Fact]
        public void An_old_sql_server_connection_info_becomes_the_connector_settings()
        {
            var connectionInfo = new JsonObjectSerializer().Deserialize(
                "{\"Key\":\"ConnectionInfo\",\"Value\":{\"Server\":\"localhost\",\"Database\":\"Sales\",\"UserName\":\"sa\"," +
                "\"Password\":{\"EncryptedValue\":\"c2VjcmV0\"},\"Authentication\":\"SqlServer\",\"SetupCommands\":\"SET DATEFIRST 1\"}}");

            // ToDictionary throws on a duplicate key, so building the dictionary also checks that
            // each setting name appears only once.
            var settings = new MsSqlDataSourceSettingsUpgrader().GetSettings(new[] { connectionInfo }, null)
                .ToDictionary(s => s.Key, s => s.Value);

            Assert.Equal(new[] { "Server", "Database", "UserName", "Password", "Authentication", "SetupCommands" }, settings.Keys);
            Assert.Equal("localhost", settings["Server"]);
            // The password comes out as the stored encrypted string itself, not as a decrypted
            // value.
            Assert.Equal("c2VjcmV0", settings["Password"]);
            Assert.Equal("SET DATEFIRST 1", settings["SetupCommands"]);
        }

        [Fact]
        public void Without_a_connection_info_every_setting_is_null()
        {
            var other = new JsonObjectSerializer().Deserialize("{\"Key\":\"Other\",\"Value\":1}");

            var settings = new MsSqlDataSourceSettingsUpgrader().GetSettings(new[] { other }, null).ToList();

            // There are still six entries, one per setting name from the first test, even though
            // none of them could be read.
            Assert.Equal(6, settings.Count);
            Assert.All(settings, s => Assert.Null(s.Value));
        }
    }
}
