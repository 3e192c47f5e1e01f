/*
 * Builds the client "TextEntries" object, with one entry per text collection holding its values
 * for the current content culture and named by the last dot-separated part of the collection name.
 * Collections from all client text providers are first deduplicated by full collection name.
 * Results are keyed by content culture, depend on language and expire per session. The build
 * throws when two different collections share a short name.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.Caching;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Scripts
{
  public class TextEntriesClientObjectBuilder : IClientObjectBuilder
  {
    private IEnumerable<IClientTextProvider> _textProviders;
    private ICultureProvider _cultureProvider;

    public TextEntriesClientObjectBuilder([NotNull] IEnumerable<IClientTextProvider> textProviders, [NotNull] ICultureProvider cultureProvider)
    {
      _textProviders = textProviders;
      _cultureProvider = cultureProvider;
    }

    private class DuplicateClientTextEntryException : Exception
    {
      public DuplicateClientTextEntryException(string key) : base("Duplicate client text entries " + key)
      {
        
      }
    }

    public string Id => "TextEntries";

    public PelvazoCacheDependency CacheDependency => CacheDependencies.Language;

    public CacheExpireType CacheExpireType => CacheExpireType.Session;

    public virtual string CacheKey => _cultureProvider.ContentCulture.Name;

    public bool OverridesExisting => true;

    public object Build()
    {
      // Grouping uses the short name, so "A.Strings" and "B.Strings" both fall into group
      // "Strings".
      var groups = this.GetTextCollectionProviders().GroupBy(ResourceName).ToList();	
      // Groups of one map to null and are dropped, leaving one line per clash that lists the full
      // collection names.
      var duplicate = groups.Select(GetDuplicates).NotNullOrEmpty().ToList();	
      if (duplicate.Any())	
      {	
        throw new DuplicateClientTextEntryException(string.Join("\n", duplicate));	
      }

      // After the check every group holds exactly one provider, as Single in ClientTextEntry
      // requires. Text values are read only when the result is enumerated.
      return groups.Select(this.ClientTextEntry);
    }

    /// <summary>
    /// This is virtual so a subclass can supply a different set of collections. Only one provider
    /// per full collection name is kept.
    /// </summary>
    protected virtual IEnumerable<ITextCollectionProvider> GetTextCollectionProviders() => _textProviders.SelectMany(ctp => ctp.TextCollectionProviders).DistinctBy(p => p.CollectionName);

    private ClientTextEntry ClientTextEntry(IGrouping<string, ITextCollectionProvider> group) => new ClientTextEntry(group.Key, group.Single().TextCollection(_cultureProvider.ContentCulture).GetValues());

    private static string GetDuplicates(IGrouping<string, ITextCollectionProvider> group) => group.Count() <= 1 ? null : string.Join(", ", group.Select(g => g.CollectionName));

    /// <summary>
    /// Split always returns at least one element, so a name without dots is used whole.
    /// </summary>
    private static string ResourceName(ITextCollectionProvider resourceManager) => resourceManager.CollectionName.Split('.').LastOrDefault();
  }

  public class ClientTextEntry
  {
    public ClientTextEntry(string name, IReadOnlyDictionary<string, string> values)
    {
      Name = name;
      Values = values;
    }

    public string Name { get; set; }
    public IReadOnlyDictionary<string, string> Values { get; set; }
  }
}
