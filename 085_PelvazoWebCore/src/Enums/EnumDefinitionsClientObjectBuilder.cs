/*
 * Builds the client-side "EnumDefinitions" object, turning each enum offered by the registered
 * providers into a definition with its name, namespace and localized values. Results are keyed by
 * the content culture name, depend on the language cache dependency and expire at application
 * level. The object replaces any existing one on the client. Enums offered by more than one
 * provider are reduced to one per type and namespace before conversion.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core.Enums
{
  public class EnumDefinitionsClientObjectBuilder : IClientObjectBuilder
  {
    private IEnumerable<IEnumProvider> _scriptEnumProviders;
    private ICultureProvider _cultureProvider;

    public EnumDefinitionsClientObjectBuilder(IEnumerable<IEnumProvider> scriptEnumProviders, ICultureProvider cultureProvider)
    {
      _scriptEnumProviders = scriptEnumProviders;
      _cultureProvider = cultureProvider;
    }

    public string Id => "EnumDefinitions";

    public PelvazoCacheDependency CacheDependency => CacheDependencies.Language;

    public CacheExpireType CacheExpireType => CacheExpireType.Application;

    public string CacheKey => _cultureProvider.ContentCulture.Name;

    public bool OverridesExisting => true;

    public object Build()
    {
      // The same enum may come from several providers and is kept once per type and namespace
      // pair, so one type listed under two namespaces yields two definitions.
      var enums = this._scriptEnumProviders.SelectMany(p => p.Enums).Distinct(new EnumInfoComparer());
      // Select is deferred, so localization runs only when the caller enumerates the result.
      return enums.Select(Enum);
    }

    private static EnumDefinition Enum(EnumInfo enumInfo)
    {
      return new EnumDefinition()
      {
        Name = enumInfo.EnumType.Name,
        Namespace = enumInfo.Namespace,
        Values = LocalizedEnumValues(enumInfo.EnumType)
      };
    }

    /// <summary>
    /// Each localized key is parsed as a member name of the enum and converted to int: a member Red
    /// = 2 with key "Red" gives NumericValue 2.
    /// </summary>
    public static IEnumerable<EnumValue> LocalizedEnumValues(Type enumType) => enumType.GetLocalized().Select(e => new EnumValue { KeyValue = e.Key, NumericValue = Convert.ToInt32(System.Enum.Parse(enumType, e.Key), CultureInfo.InvariantCulture), LocalizedValue = e.Value });

    private class EnumInfoComparer : IEqualityComparer<EnumInfo>
    {
      public bool Equals(EnumInfo x, EnumInfo y) => x.EnumType == y.EnumType && x.Namespace == y.Namespace;

      /// <summary>
      /// XOR of the two hashes keeps equal pairs (same type and namespace) on equal hash codes, as
      /// Equals requires.
      /// </summary>
      public int GetHashCode(EnumInfo obj) => obj.EnumType.GetHashCode() ^ obj.Namespace.GetHashCode();
    }
  }

  public class EnumDefinition
  {
    public string Name { get; set; }
    public string Namespace { get; set; }
    public IEnumerable<EnumValue> Values { get; set; }
  }

  public class EnumValue
  {
    public string KeyValue { get; set; }
    public int NumericValue { get; set; }
    public string LocalizedValue { get; set; }
  }

  public class EnumInfo
  {
    public Type EnumType { get; set; }
    public string Namespace { get; set; }
  }
}
