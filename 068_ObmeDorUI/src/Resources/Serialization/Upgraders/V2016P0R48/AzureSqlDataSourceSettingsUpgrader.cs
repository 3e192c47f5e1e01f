/*
 * Flattens the Azure SQL data source's nested "ConnectionInfo" typed property into six named
 * settings for the V2016P0R47 to V2016P0R48 step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R48
{
  public class AzureSqlDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
  {    
    public string DataSourceTypeName => "ObmeDor.DataSource.AzureSql.AzureSqlDataSource, ObmeDor.DataSource.AzureSql";
    public Version FromVersion => LegacyModellerVersion.V2016P0R47;

    public Version ToVersion => LegacyModellerVersion.V2016P0R48;
    

    public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
    {
      // ConnectionInfo is optional: with no such entry or a null value, connectionInfo is null and
      // the reads below still yield all six settings, each null. Two ConnectionInfo entries make
      // SingleOrDefault throw.
      var connectionInfo = typeProperties
                          .SingleOrDefault(t => t.ValueAs<string>("Key") == "ConnectionInfo")
                          ?.SafeValueAs<JsonObject>("Value");
      yield return new DataSourceSetting("Server", connectionInfo?.SafeValueAs<string>("Server"));
      yield return new DataSourceSetting("Database", connectionInfo?.SafeValueAs<string>("Database"));
      yield return new DataSourceSetting("UserName", connectionInfo?.SafeValueAs<string>("UserName"));
      // The ?. short-circuits the whole chain, so the nested Password object is dereferenced only
      // when connectionInfo exists; its ciphertext is copied, not decrypted.
      yield return new DataSourceSetting("Password", connectionInfo?.ValueAs<JsonObject>("Password").ValueAs<string>("EncryptedValue"));
      yield return new DataSourceSetting("Authentication", connectionInfo?.ValueAs<string>("Authentication"));
      yield return new DataSourceSetting("SetupCommands", connectionInfo?.SafeValueAs<string>("SetupCommands"));
    }
  }
}
