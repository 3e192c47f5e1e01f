using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace GarmeFen.Core
{
    /// <summary>
    /// Reads a text collection from a resource class's ResourceManager; the collection is named by
    /// the manager's base name. Keys come from the neutral set, values from the asked culture with
    /// the manager's usual fallback.
    /// </summary>
    public class ResourceManagerTextCollectionProvider : ITextCollectionProvider
    {
        private readonly ResourceManager _resourceManager;

        public ResourceManagerTextCollectionProvider(ResourceManager resourceManager)
        {
            _resourceManager = resourceManager;
        }

        /// <summary>A text class's manager as the program hands it out (every one is a ResourceManager).</summary>
        public ResourceManagerTextCollectionProvider(Pelvazo.Localization.IResourceManager resourceManager)
            : this((ResourceManager)resourceManager)
        {
        }

        public string CollectionName => _resourceManager.BaseName;

        public TextCollection TextCollection(CultureInfo culture)
        {
            var values = new Dictionary<string, string>();
            var neutral = _resourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
            if (neutral != null)
            {
                foreach (DictionaryEntry entry in neutral)
                {
                    if (entry.Value is string)
                    {
                        var key = (string)entry.Key;
                        values[key] = _resourceManager.GetString(key, culture);
                    }
                }
            }
            return new TextCollection(values);
        }
    }
}
