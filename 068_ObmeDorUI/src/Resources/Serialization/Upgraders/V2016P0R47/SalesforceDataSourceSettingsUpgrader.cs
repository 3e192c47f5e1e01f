/*
 * Reads the Salesforce data source's Url, UserName and Password typed properties from the
 * V2016P0R46 layout and yields them as named settings for V2016P0R47.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R47
{
  public class SalesforceDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
  {    
    public string DataSourceTypeName => "ObmeDor.DataSources.RssBus.RssSalesforceDataSource, ObmeDor.DataSources.RssBus";
    public Version FromVersion => LegacyModellerVersion.V2016P0R46;

    public Version ToVersion => LegacyModellerVersion.V2016P0R47;

    public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
    {
      // Each key is looked up with Single, so a missing or repeated entry throws once enumeration
      // reaches it; the password keeps its ciphertext from the nested "EncryptedValue".
      yield return new DataSourceSetting("Url", typeProperties.Single(t => t.ValueAs<string>("Key") == "Url").SafeValueAs<string>("Value"));
      yield return new DataSourceSetting("UserName", typeProperties.Single(t => t.ValueAs<string>("Key") == "UserName").SafeValueAs<string>("Value"));
      yield return new DataSourceSetting("Password", typeProperties.Single(t => t.ValueAs<string>("Key") == "Password").ValueAs<JsonObject>("Value").SafeValueAs<string>("EncryptedValue"));
    }
  }
}
