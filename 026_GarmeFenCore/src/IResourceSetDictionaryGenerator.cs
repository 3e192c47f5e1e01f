using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace GarmeFen.Core
{
    /// <summary>
    /// Reads every text of a resource manager, in one culture, into a dictionary by name.
    /// </summary>
    public interface IResourceSetDictionaryGenerator
    {
        IReadOnlyDictionary<string, string> ResourceSet(ResourceManager resourceManager, CultureInfo culture);
    }
}
