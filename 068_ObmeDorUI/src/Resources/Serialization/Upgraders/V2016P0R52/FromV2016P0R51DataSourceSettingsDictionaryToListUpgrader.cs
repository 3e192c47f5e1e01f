/*
 * For SDataSource objects going from V2016P0R51 to V2016P0R52, relabels the "Settings" object's
 * $type as a List<KeyValuePair<string,object>> without touching its contents.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R52
{
  /// <summary>
  /// Upgrades the newly changed type for the datasource settings value.
  /// </summary>
  public class FromV2016P0R51DataSourceSettingsDictionaryToListUpgrader : IJObjectUpgrader
  {
    public Version FromVersion => LegacyModellerVersion.V2016P0R51;

    public Version ToVersion => LegacyModellerVersion.V2016P0R52;

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
      // Objects without "Settings" pass through unchanged; any earlier $type on the settings
      // object is overwritten.
      if (json["Settings"] is not null)
      {
        json.ValueAs<JsonObject>("Settings")["$type"] = "System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib]], mscorlib";
      }
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
      return qualifiedClassName == $"{typeof(SDataSource).FullName}, {typeof(SDataSource).Assembly.GetName().Name}";
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
      throw new NotImplementedException();
    }
  }
}
