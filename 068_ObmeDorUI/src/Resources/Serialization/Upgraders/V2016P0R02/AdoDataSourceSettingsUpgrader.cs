/*
 * Turns the stored typed properties of an ADO data source from the V2016P0R01 layout into a flat
 * sequence of named settings for V2016P0R02. GetSettings finds three property entries by their
 * "Key" field: the connection info, the dialect information and the system table regex. It reads
 * each setting from the nested "Value" object of the matching entry. Because the method is an
 * iterator, the lookups and reads run only as a caller enumerates the result.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R02
{
  public class AdoDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
  {
    public string DataSourceTypeName => "ObmeDor.DataSource.Ado.AdoDataSource, ObmeDor.DataSource.Ado";

    public Version FromVersion => LegacyModellerVersion.V2016P0R01;

    public Version ToVersion => LegacyModellerVersion.V2016P0R02;

    public IEnumerable<DataSourceSetting> GetSettings(
      IReadOnlyList<JsonObject> typeProperties,
      IUpgradeMessageLogger logger)
    {
            // Single throws if no entry, or more than one entry, has this key, so a malformed
            // property list fails on the first MoveNext, before any setting is yielded.
            JsonObject connectionInfo = typeProperties.Single<JsonObject>((Func<JsonObject, bool>)(t => t.ValueAs<string>("Key") == "ConnectionInfo"));
            JsonObject dialectInfo = typeProperties.Single<JsonObject>((Func<JsonObject, bool>)(t => t.ValueAs<string>("Key") == "DialectInformation"));
            yield return new DataSourceSetting("DataProviderId", connectionInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("DataProviderIdString"));
            yield return new DataSourceSetting("ConnectionString", connectionInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("ConnectionString"));
            yield return new DataSourceSetting("UserName", connectionInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("UserName"));
            // The password is copied as the stored EncryptedValue string; nothing here decrypts
            // it.
            yield return new DataSourceSetting("Password", connectionInfo.ValueAs<JsonObject>("Value").ValueAs<JsonObject>("Password").SafeValueAs<string>("EncryptedValue"));
            yield return new DataSourceSetting("IdentifierStartCharacter", dialectInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("IdentifierStartCharacter"));
            yield return new DataSourceSetting("IdentifierEndCharacter", dialectInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("IdentifierEndCharacter"));
            yield return new DataSourceSetting("RowsLimitPosition", dialectInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("RowsLimitPosition"));
            yield return new DataSourceSetting("RowsLimitTemplate", dialectInfo.ValueAs<JsonObject>("Value").SafeValueAs<string>("RowsLimitTemplate"));
            // This is the only setting read as a bool; every other dialect field is read as a
            // string.
            yield return new DataSourceSetting("SupportsAliasWithAs", dialectInfo.ValueAs<JsonObject>("Value").SafeValueAs<bool>("SupportsAliasWithAs"));
            // The regex entry holds its text directly in "Value" rather than in a nested object,
            // and the lookup runs only if enumeration reaches this last setting.
            yield return new DataSourceSetting("SystemTableRegex", typeProperties.Single<JsonObject>((Func<JsonObject, bool>)(t => t.ValueAs<string>("Key") == "SystemTableRegex")).SafeValueAs<string>("Value"));
    }
  }
}
