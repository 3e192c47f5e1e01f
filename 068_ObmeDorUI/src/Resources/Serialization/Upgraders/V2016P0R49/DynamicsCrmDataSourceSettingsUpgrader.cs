/*
 * Reads the Dynamics CRM data source's CrmUrl, User, Password and CaptionLanguage typed properties
 * into named settings for the V2016P0R48 to V2016P0R49 step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R49
{
  public class DynamicsCrmDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
  {    
    public string DataSourceTypeName => "ObmeDor.DataSources.DynamicsCrm.DynamicsCrmDataSource, ObmeDor.DataSources.DynamicsCrm";
    public Version FromVersion => LegacyModellerVersion.V2016P0R48;

    public Version ToVersion => LegacyModellerVersion.V2016P0R49;

    public IEnumerable<DataSourceSetting> GetSettings(
      IReadOnlyList<JsonObject>typeProperties, 
      IUpgradeMessageLogger logger)
    {
      // Every key must occur exactly once or Single throws. CrmUrl and User turn a null value into
      // an empty string, while Password, the nested "EncryptedValue" ciphertext, and the integer
      // CaptionLanguage pass through as read.
      yield return new DataSourceSetting("CrmUrl", typeProperties.Single(t => t.ValueAs<string>("Key") == "CrmUrl").SafeValueAs<string>("Value") ?? string.Empty);
      yield return new DataSourceSetting("User", typeProperties.Single(t => t.ValueAs<string>("Key") == "User").SafeValueAs<string>("Value") ?? string.Empty);
      yield return new DataSourceSetting("Password", typeProperties.Single(t => t.ValueAs<string>("Key") == "Password").ValueAs<JsonObject>("Value").ValueAs<string>("EncryptedValue"));
      yield return new DataSourceSetting("CaptionLanguage", typeProperties.Single(t => t.ValueAs<string>("Key") == "CaptionLanguage").ValueAs<int>("Value"));
    }
  }
}
