/*
 * Reads the legacy typed properties of a Db2 data source for the V2016P0R09 to V2016P0R10 upgrade.
 * It yields four settings, Server, Database, UserName and Password, all taken from the
 * ConnectionInfo value object.
 */
#nullable disable

using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R10
    {
    public class Db2DataSourceSettingsUpgrader
        : ITypedPropertiesDataSourceSettingsReader
        , ITypedPropertiesToDictionaryDataSourceSettingsProvider
        {
        public string DataSourceTypeName
            {
            get { return "ObmeDor.DataSource.Db2.Db2DataSource, ObmeDor.DataSource.Db2"; }
            }

        public global::System.Version FromVersion
            {
            get { return LegacyModellerVersion.V2016P0R09; }
            }

        public global::System.Version ToVersion
            {
            get { return LegacyModellerVersion.V2016P0R10; }
            }

        public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
            {
            // Exactly one ConnectionInfo entry must exist. Because the method yields lazily, a
            // missing or duplicated entry fails on first enumeration, not at the call.
            var connectionInfo = typeProperties.Single(t => t.ValueAs<string>("Key") == "ConnectionInfo");
            var connectionInfoValue = connectionInfo.ValueAs<JsonObject>("Value");

            yield return new DataSourceSetting("Server", connectionInfoValue.SafeValueAs<string>("Server"));
            yield return new DataSourceSetting("Database", connectionInfoValue.SafeValueAs<string>("Database"));
            yield return new DataSourceSetting("UserName", connectionInfoValue.SafeValueAs<string>("UserName"));
            // The nested Password object is read with ValueAs, not SafeValueAs. Its EncryptedValue
            // string is copied across as stored.
            yield return new DataSourceSetting("Password", connectionInfoValue.ValueAs<JsonObject>("Password").SafeValueAs<string>("EncryptedValue"));
            }
        }
    }
