/*
 * Moves the data source settings of the two from-data-source loader types out of the old
 * "DataSourceSettings" list of typed key/value properties for the V2016P0R45 to V2016P0R46 step.
 * CanUpgrade selects the loader types. Upgrade detaches the old object and passes it to
 * TypedPropertiesToDictionaryDataSourceSettingsUpgrader with the target name
 * "DataSourceSettingsOverrides". It also passes this object, which supplies GetSettings through
 * the provider interface and keeps only seven known options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R46
{
  /// <summary>
  /// Upgrades the data source settings from IList<KeyValue<string, object>> to Dictionary<string, object> (implemented as $type legacy format).
  /// </summary>
  public class LoaderDataSourceSettingsUpgrader : IJObjectUpgrader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
  {
    public Version FromVersion => LegacyModellerVersion.V2016P0R45;

    public Version ToVersion => LegacyModellerVersion.V2016P0R46;

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
      // The old object is read before its key is removed so it can still be passed on; after
      // removal the json has no "DataSourceSettings" entry.
      var dataSourceSettingsJson = json.ValueAs<JsonObject>("DataSourceSettings");
      json.Remove("DataSourceSettings");

      new TypedPropertiesToDictionaryDataSourceSettingsUpgrader(this).Upgrade(dataSourceSettingsJson, json, "DataSourceSettingsOverrides", logger);
    }

    public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
    {
      // A null list yields an empty sequence; as this is an iterator, the check runs only on
      // enumeration.
      if (typeProperties == null)
      {
        yield break;
      }

      // Each option is yielded only when present, always in this order; SingleOrDefault throws if
      // a key appears twice, and other keys are dropped. Example: entries Lcid=7 and Delimiter=";"
      // yield Lcid 7, then Delimiter ";".
      var lcidOption = typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == "Lcid");
      if (lcidOption != null)
      {
        yield return new DataSourceSetting("Lcid", lcidOption.ValueAs<int>("Value"));
      }

      var firstRowIsHeadersOption = typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == "FirstRowIsHeaders");
      if (firstRowIsHeadersOption != null)
      {
        yield return new DataSourceSetting("FirstRowIsHeaders", firstRowIsHeadersOption.ValueAs<bool>("Value"));
      }

      var skipRowsOption = typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == "SkipRows");
      if (skipRowsOption != null)
      {
        yield return new DataSourceSetting("SkipRows", skipRowsOption.ValueAs<int>("Value"));
      }

      var delimerOption = typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == "Delimiter");
      if (delimerOption != null)
      {
        yield return new DataSourceSetting("Delimiter", delimerOption.ValueAs<string>("Value"));
      }

      var quoteOption = typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == "Quote");
      if (quoteOption != null)
      {
        yield return new DataSourceSetting("Quote", quoteOption.ValueAs<string>("Value"));
      }

      var escapeOption = typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == "Escape");
      if (escapeOption != null)
      {
        yield return new DataSourceSetting("Escape", escapeOption.ValueAs<string>("Value"));
      }

      var commentOption = typeProperties.SingleOrDefault(t => t.ValueAs<string>("Key") == "Comment");
      if (commentOption != null)
      {
        yield return new DataSourceSetting("Comment", commentOption.ValueAs<string>("Value"));
      }
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
      // Exact string match on "FullName, AssemblyName" of either loader type, so a name that also
      // carries version or culture parts does not match.
      return qualifiedClassName == $"{typeof(SFromDataSourceTableLoader).FullName}, {typeof(SFromDataSourceTableLoader).Assembly.GetName().Name}"
             || qualifiedClassName == $"{typeof(SFromDataSourceQueryLoader).FullName}, {typeof(SFromDataSourceQueryLoader).Assembly.GetName().Name}";
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
      throw new NotImplementedException();
    }
  }
}
