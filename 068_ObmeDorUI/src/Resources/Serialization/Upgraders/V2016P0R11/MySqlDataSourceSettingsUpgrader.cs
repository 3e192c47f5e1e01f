/*
 * Turns a serialized MySQL type-properties list into named data source settings for the V2016P0R10
 * to V2016P0R11 step. GetSettings finds the ConnectionInfo entry and maps its Server, Database and
 * UserName values, plus the EncryptedValue inside Password, to settings of the same names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R11
{
    public class MySqlDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
    {
        public string DataSourceTypeName { get { return "ObmeDor.DataSource.MySql.MySqlDataSource, ObmeDor.DataSource.MySql"; } }
        public Version FromVersion { get { return LegacyModellerVersion.V2016P0R10; } }
        public Version ToVersion { get { return LegacyModellerVersion.V2016P0R11; } }

        /// <summary>
        /// Because this is an iterator, no lookup runs until the caller enumerates the result, so a
        /// malformed input fails at enumeration rather than at the call.
        /// </summary>
        public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
        {
            // Single throws when no entry or more than one entry has the key ConnectionInfo, so
            // exactly one is required.
            var connectionInfoProperty = typeProperties.Single(t => t.ValueAs<string>("Key") == "ConnectionInfo");
            var connectionInfoValue = connectionInfoProperty.ValueAs<JsonObject>("Value");

            yield return new DataSourceSetting("Server", connectionInfoValue.SafeValueAs<string>("Server"));
            yield return new DataSourceSetting("Database", connectionInfoValue.SafeValueAs<string>("Database"));
            yield return new DataSourceSetting("UserName", connectionInfoValue.SafeValueAs<string>("UserName"));
            // The password is passed on in its stored encrypted form, and Password is read with
            // ValueAs rather than SafeValueAs.
            yield return new DataSourceSetting("Password", connectionInfoValue.ValueAs<JsonObject>("Password").SafeValueAs<string>("EncryptedValue"));
        }
    }
}
