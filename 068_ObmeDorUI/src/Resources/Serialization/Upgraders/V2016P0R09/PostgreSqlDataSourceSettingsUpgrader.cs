/*
 * Reads the legacy typed properties of a PostgreSQL data source for the V2016P0R08 to V2016P0R09
 * upgrade. It yields four settings, Host, Database, UserName and Password, all taken from the
 * ConnectionInfo value object.
 */
#nullable disable

using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R09
    {
    public class PostgreSqlDataSourceSettingsUpgrader
        : ITypedPropertiesDataSourceSettingsReader
        , ITypedPropertiesToDictionaryDataSourceSettingsProvider
        {
        public string DataSourceTypeName
            {
            get { return "ObmeDor.DataSource.PostgreSql.PostgreSqlDataSource, ObmeDor.DataSource.PostgreSql"; }
            }

        public global::System.Version FromVersion
            {
            get { return LegacyModellerVersion.V2016P0R08; }
            }

        public global::System.Version ToVersion
            {
            get { return LegacyModellerVersion.V2016P0R09; }
            }

        public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
            {
            // Single requires exactly one ConnectionInfo entry. Zero or several entries throw once
            // the caller starts enumerating.
            var connectionInfo = typeProperties.Single(t => t.ValueAs<string>("Key") == "ConnectionInfo");
            var connectionInfoValue = connectionInfo.ValueAs<JsonObject>("Value");

            yield return new DataSourceSetting("Host", connectionInfoValue.SafeValueAs<string>("Host"));
            yield return new DataSourceSetting("Database", connectionInfoValue.SafeValueAs<string>("Database"));
            yield return new DataSourceSetting("UserName", connectionInfoValue.SafeValueAs<string>("UserName"));
            // The Password object itself is read with ValueAs rather than SafeValueAs. Its
            // EncryptedValue text is passed on without any decryption here.
            yield return new DataSourceSetting("Password", connectionInfoValue.ValueAs<JsonObject>("Password").SafeValueAs<string>("EncryptedValue"));
            }
        }
    }
