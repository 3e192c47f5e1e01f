/*
 * Reads the connection settings of an Oracle ADO data source saved in the R17 layout and hands
 * them on as flat name/value settings for the R17 to R18 step. GetSettings finds the one type
 * property keyed "ConnectionInfo" and yields Server, Database, UserName and Password from its
 * Value object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R18
{
    public class OracleAdoDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
    {
        public string DataSourceTypeName
        {
            get
            {
                return "ObmeDor.DataSource.Oracle.OracleAdoDataSource, ObmeDor.DataSource.Oracle";
            }
        }

        public Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R17;
            }
        }

        public Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R18;
            }
        }

        /// <summary>
        /// Runs lazily as an iterator. Single throws unless exactly one entry is keyed
        /// ConnectionInfo, and that check runs only once the caller starts enumerating.
        /// </summary>
        public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
        {
            JsonObject connectionInfo = typeProperties.Single(t => t.ValueAs<string>("Key") == "ConnectionInfo");
            JsonObject connectionInfoValue = connectionInfo.ValueAs<JsonObject>("Value");
            yield return new DataSourceSetting("Server", connectionInfoValue.SafeValueAs<string>("Server"));
            yield return new DataSourceSetting("Database", connectionInfoValue.SafeValueAs<string>("Database"));
            yield return new DataSourceSetting("UserName", connectionInfoValue.SafeValueAs<string>("UserName"));
            // The password comes from the nested Password object's EncryptedValue and is passed on
            // as stored. Nothing here decrypts it.
            yield return new DataSourceSetting("Password", connectionInfoValue.ValueAs<JsonObject>("Password").SafeValueAs<string>("EncryptedValue"));
        }
    }
}
