/*
 * Makes sure SQL Server and Azure SQL data source settings carry a "SetupCommands" entry when
 * moving from V2016P0R50 to V2016P0R51, adding one with a default command when it is absent.
 */
using System;
using System.Linq;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.Legacy;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R51
{
  public class MsSqlConnectionSetupCommandsSettingsUpgrader : ILegacyNewDataSourceSettingsUpgrader
  {
    private const string SetupCommandsKey = "SetupCommands"; // MsSqlConnectionInfo.SetupCommands of the SQL Server connector package (not in this tree)
    
    public Version FromVersion => LegacyModellerVersion.V2016P0R50;
    public Version ToVersion => LegacyModellerVersion.V2016P0R51;

    public void Upgrade(
      JsonArray settings)
    {
      // An existing entry is left untouched whatever its value, so repeated runs add at most one
      // entry.
      if (settings.Values<JsonObject>().Any(s=>s.ValueAs<string>("Key") == SetupCommandsKey))
      {
        return;
      }

      // uncommon case - but might happen
      var setting = new JsonObject()
      {
        ["Key"] = SetupCommandsKey,
        ["Value"] = "SET DEADLOCK_PRIORITY LOW;"
      };
      settings.Add(setting);
    }

    /// <summary>
    /// Same assembly-qualified names as the DataSourceTypeName of the Azure SQL and SQL Server
    /// settings readers; CanUpgrade needs an exact match.
    /// </summary>
    private static readonly string[] SupportedDataTypes = new[]
    {
      "ObmeDor.DataSource.AzureSql.AzureSqlDataSource, ObmeDor.DataSource.AzureSql",
      "ObmeDor.DataSource.MsSqlServer.MsSqlServerDataSource, ObmeDor.DataSource.MsSqlServer"
    };

    public bool CanUpgrade(string dataSourceQualifiedClassName) =>SupportedDataTypes.Contains(dataSourceQualifiedClassName)
      ;
  }
}
