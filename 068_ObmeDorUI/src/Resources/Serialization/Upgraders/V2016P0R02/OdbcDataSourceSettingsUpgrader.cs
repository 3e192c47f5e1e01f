/*
 * Maps the stored typed properties of an ODBC data source from the V2016P0R01 layout to named
 * settings for V2016P0R02. Entries are found by "Key", and values are read from each entry's
 * nested "Value" object. Unlike the ADO reader there is no DataProviderId setting, so
 * ConnectionString comes first and nine settings are yielded in all.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R02
{
  public class OdbcDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
  {
    public string DataSourceTypeName => "ObmeDor.Source.Odbc.OdbcDataSource, ObmeDor.Source.Odbc";

    public Version FromVersion => LegacyModellerVersion.V2016P0R01;

    public Version ToVersion => LegacyModellerVersion.V2016P0R02;

    public IEnumerable<DataSourceSetting> GetSettings(
      IReadOnlyList<JsonObject> typeProperties,
      IUpgradeMessageLogger logger)
    {
            // Single throws when the key is missing or repeated, and as an iterator this happens
            // only once enumeration starts.
            JsonObject connectionInfo = typeProperties.Single<JsonObject>((Func<JsonObject, bool>)(t => t.ValueAs<string>("Key") == "ConnectionInfo"));
            JsonObject dialectInfo = typeProperties.Single<JsonObject>((Func<JsonObject, bool>)(t => t.ValueAs<string>("Key") == "DialectInformation"));
            yield return new DataSourceSetting("ConnectionString", connectionInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("ConnectionString"));
            yield return new DataSourceSetting("UserName", connectionInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("UserName"));
            // The stored EncryptedValue string is passed on as it is, without decryption.
            yield return new DataSourceSetting("Password", connectionInfo.ValueAs<JsonObject>("Value").ValueAs<JsonObject>("Password").SafeValueAs<string>("EncryptedValue"));
            yield return new DataSourceSetting("IdentifierStartCharacter", dialectInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("IdentifierStartCharacter"));
            yield return new DataSourceSetting("IdentifierEndCharacter", dialectInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("IdentifierEndCharacter"));
            yield return new DataSourceSetting("RowsLimitPosition", dialectInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("RowsLimitPosition"));
            yield return new DataSourceSetting("RowsLimitTemplate", dialectInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("RowsLimitTemplate"));
            // SupportsAliasWithAs is read as a bool, while the other dialect fields are strings.
            yield return new DataSourceSetting("SupportsAliasWithAs", dialectInfo.ValueAs<JsonObject>("Value").SafeValueAs<bool>("SupportsAliasWithAs"));
            // SystemTableRegex is a top-level entry whose "Value" is the string itself, not an
            // object.
            yield return new DataSourceSetting("SystemTableRegex", typeProperties.Single<JsonObject>((Func<JsonObject, bool>)(t => t.ValueAs<string>("Key") == "SystemTableRegex")).SafeValueAs<string>("Value"));
    }
  }
}
