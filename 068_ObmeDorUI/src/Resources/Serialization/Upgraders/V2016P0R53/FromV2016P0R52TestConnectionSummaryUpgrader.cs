/*
 * For SDataSource objects going from V2016P0R52 to V2016P0R53, rewrites the optional
 * "LastTestConnectionSettingSummary" as an STestConnectionTriggerSummary. Upgrade first replaces
 * its $type. With no settings, it builds an empty list-typed "Settings" object and sets the X64
 * processor architecture. Otherwise it lifts the UseStoredFile, StoredFileHash and
 * ProcessorArchitecture entries out of the settings list into properties of the summary itself.
 * The three Move methods share one pattern: find the first matching key in "$values", copy its
 * value up, then remove that entry so it is not stored twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.Serialization.Upgraders.Legacy;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R53
{
  /// <summary>
  /// PN17967 adds support for Connection Properties, which
  /// requires updating the way the STestConnectionTriggerSetting is stored.
  /// </summary>
  public class FromV2016P0R52TestConnectionSummaryUpgrader : IJObjectUpgrader
  {
    public Version FromVersion => LegacyModellerVersion.V2016P0R52;
    public Version ToVersion => LegacyModellerVersion.V2016P0R53;

    // do some extra magic here because we don't have a useful default value
    // anywhere but live settings.
    private const string DefaultProcessorArchitecture = "X64";

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
      // Data sources without a summary are left as they are.
      var lastTestConnectionSettingSummary = json.SafeValueAs<JsonObject>("LastTestConnectionSettingSummary");
      if (lastTestConnectionSettingSummary != null)
      {
        UpgradeType(lastTestConnectionSettingSummary);
        UpgradeSettings(lastTestConnectionSettingSummary);
      }
    }

    private static void UpgradeSettings(JsonObject lastTestConnectionSettingSummary)
    {
      // The X64 default is set only in this branch; when Settings exists but has no
      // ProcessorArchitecture entry, no such property is added here.
      if (lastTestConnectionSettingSummary["Settings"] == null)
      {
        // uncommon case 
        lastTestConnectionSettingSummary["Settings"] = new JsonObject();
        lastTestConnectionSettingSummary.ValueAs<JsonObject>("Settings")["$type"] =
          "System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib]], mscorlib";
        lastTestConnectionSettingSummary.ValueAs<JsonObject>("Settings")["$values"] = new JsonArray();
        lastTestConnectionSettingSummary["ProcessorArchitecture"] = DefaultProcessorArchitecture;
      }
      else
      {
        MoveUseStoredFile(lastTestConnectionSettingSummary);
        MoveStoredFileHash(lastTestConnectionSettingSummary);
        MoveProcessorArchitecture(lastTestConnectionSettingSummary);
      }
    }

    private static void MoveUseStoredFile(JsonObject lastTestConnectionSettingSummary)
    {
      var settings = lastTestConnectionSettingSummary.ValueAs<JsonObject>("Settings");
      var setting = settings.ValueAs<JsonArray>("$values")
                            .Values<JsonObject>()
                            .FirstOrDefault(v => v.ValueAs<string>("Key") == nameof(STestConnectionTriggerSummary.UseStoredFile));

      if (setting != null)
      {
        // bool.Parse accepts "True" or "False" in any case and throws FormatException on other
        // text, which then propagates out of Upgrade.
        lastTestConnectionSettingSummary[nameof(STestConnectionTriggerSummary.UseStoredFile)] = bool.Parse(setting.ValueAs<string>("Value"));
        // Only the first matching entry is moved; any later duplicate stays in the list.
        settings.ValueAs<JsonArray>("$values").Remove(setting);
      }
    }

    private static void MoveProcessorArchitecture(JsonObject lastTestConnectionSettingSummary)
    {
      var settings = lastTestConnectionSettingSummary.ValueAs<JsonObject>("Settings");
      var setting = settings.ValueAs<JsonArray>("$values")
                            .Values<JsonObject>()
                            .FirstOrDefault(v => v.ValueAs<string>("Key") == "ProcessorArchitecture");

      if (setting != null)
      {
        lastTestConnectionSettingSummary["ProcessorArchitecture"] = setting.ValueAs<string>("Value");
        settings.ValueAs<JsonArray>("$values").Remove(setting);
      }
    }

    private static void MoveStoredFileHash(JsonObject lastTestConnectionSettingSummary)
    {
      var settings = lastTestConnectionSettingSummary.ValueAs<JsonObject>("Settings");
      var setting = settings.ValueAs<JsonArray>("$values")
                            .Values<JsonObject>()
                            .FirstOrDefault(v => v.ValueAs<string>("Key") == nameof(STestConnectionTriggerSummary.StoredFileHash));

      if (setting != null)
      {
        lastTestConnectionSettingSummary[nameof(STestConnectionTriggerSummary.StoredFileHash)] = setting.ValueAs<string>("Value");
        settings.ValueAs<JsonArray>("$values").Remove(setting);
      }
    }

    private static void UpgradeType(JsonObject lastTestConnectionSettingSummary)
    {
      // Written as "FullName, AssemblyName" without version or culture, the same form CanUpgrade
      // compares against.
      lastTestConnectionSettingSummary["$type"] = $"{typeof(STestConnectionTriggerSummary).FullName}, {typeof(STestConnectionTriggerSummary).Assembly.GetName().Name}";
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
