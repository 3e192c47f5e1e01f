/*
 * Reads the CSV data source settings stored as one nested "ConnectionInfo" typed property in the
 * V2016P0R44 layout and flattens them into twelve named DataSourceSetting values for V2016P0R45.
 * GetSettings is an iterator, so the lookup and every read run only when a caller enumerates the
 * result, and any exception surfaces then rather than at the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R45
{
  public class CsvDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
  {
    /// <summary>
    /// Assembly-qualified name of the CSV data source type, in "Namespace.Type, Assembly" form.
    /// </summary>
    public string DataSourceTypeName => "ObmeDor.DataSource.Csv.CsvDataSource, ObmeDor.DataSource.Csv";

    public Version FromVersion => LegacyModellerVersion.V2016P0R44;

    public Version ToVersion => LegacyModellerVersion.V2016P0R45;

    public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
    {
      // Single throws if the typed properties hold no "ConnectionInfo" entry or more than one; all
      // twelve settings are read from that entry's "Value" object.
      var connectionInfo = typeProperties.Single(t => t.ValueAs<string>("Key") == "ConnectionInfo").ValueAs<JsonObject>("Value");
      yield return new DataSourceSetting("FileLocation", connectionInfo.SafeValueAs<string>("FileLocation"));
      yield return new DataSourceSetting("UserName", connectionInfo.SafeValueAs<string>("UserName"));
      // The password is carried over as its stored ciphertext from the nested object's
      // "EncryptedValue"; nothing is decrypted here.
      yield return new DataSourceSetting("Password", connectionInfo.ValueAs<JsonObject>("Password").SafeValueAs<string>("EncryptedValue"));
      yield return new DataSourceSetting("Lcid", connectionInfo.ValueAs<int>("Lcid"));
      yield return new DataSourceSetting("FirstRowIsHeaders", connectionInfo.ValueAs<bool>("FirstRowIsHeaders"));
      yield return new DataSourceSetting("SkipRows", connectionInfo.SafeValueAs<int>("SkipRows"));
      yield return new DataSourceSetting("FilesFilter", connectionInfo.ValueAs<string>("FilesFilter"));
      yield return new DataSourceSetting("SingleTable", connectionInfo.ValueAs<bool>("SingleTable"));
      yield return new DataSourceSetting("Delimiter", connectionInfo.ValueAs<string>("Delimiter"));
      yield return new DataSourceSetting("Quote", connectionInfo.ValueAs<string>("Quote"));
      yield return new DataSourceSetting("Escape", connectionInfo.ValueAs<string>("Escape"));
      yield return new DataSourceSetting("Comment", connectionInfo.ValueAs<string>("Comment"));
    }
  }
}
