using System;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37P2;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R51
{
  /// <summary>
  /// PN17719 adds support for SQL setup commands that will be applied to ongoing sql connections for SQL Server and Azure SQL
  /// data sources.
  /// </summary>
  public class FromV2016P0R50SqlSetupCommandsUpgrader : FromV2016P0R37P1SqlSetupCommandsUpgraderBase
  {
    public override Version FromVersion => LegacyModellerVersion.V2016P0R50;
    public override Version ToVersion => LegacyModellerVersion.V2016P0R51;
  }
}
