/*
 * Reads the legacy typed properties of a SQLite data source during the V2016P0R05 to V2016P0R06
 * upgrade and turns them into named settings. Only the Database value inside ConnectionInfo is
 * carried over.
 */
#nullable disable

using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R06
    {
    public class SQLiteDataSourceSettingsUpgrader
        : ITypedPropertiesDataSourceSettingsReader
        , ITypedPropertiesToDictionaryDataSourceSettingsProvider
        {
        public string DataSourceTypeName
            {
            get { return "ObmeDor.DataSource.SQLite.SQLiteDataSource, ObmeDor.DataSource.SQLite"; }
            }

        public global::System.Version FromVersion
            {
            get { return LegacyModellerVersion.V2016P0R05; }
            }

        public global::System.Version ToVersion
            {
            get { return LegacyModellerVersion.V2016P0R06; }
            }

        public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
            {
            // Single throws unless exactly one property has the Key "ConnectionInfo". Because this
            // is an iterator, the throw happens on first enumeration.
            var connectionInfo = typeProperties.Single(t => t.ValueAs<string>("Key") == "ConnectionInfo");

            // Value is a nested object, and its Database field becomes the only setting yielded.
            yield return new DataSourceSetting("Database", connectionInfo.ValueAs<JsonObject>("Value").ValueAs<string>("Database"));
            }
        }
    }
