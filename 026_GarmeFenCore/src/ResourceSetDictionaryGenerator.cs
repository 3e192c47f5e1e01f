/*
 * Builds a key-to-text map for a culture: the keys come from the invariant resource set, and each
 * value is looked up again for the requested culture, which falls back through parent cultures.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Linq;

namespace GarmeFen.Core
{
    public class ResourceSetDictionaryGenerator : IResourceSetDictionaryGenerator
    {
        private static readonly object Mutex = new object();

        public IReadOnlyDictionary<string, string> ResourceSet(ResourceManager resourceManager,
                                                               CultureInfo culture)
        {
            ResourceSet resourceSet = resourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true);

            // One static lock serializes this work across all instances; entries whose values are
            // not strings are skipped.
            lock (Mutex)
            {
                return resourceSet.Cast<DictionaryEntry>()
                                  .Where(entry => entry.Value is string)
                                  .ToDictionary(entry => (string)entry.Key,
                                                entry => resourceManager.GetString((string)entry.Key, culture));
            }
        }
    }
}
