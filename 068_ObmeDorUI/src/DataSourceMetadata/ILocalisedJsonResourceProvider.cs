/*
 * Declares lookup of translated strings for a resource and culture as a read-only key-to-text
 * dictionary.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ObmeDor.UI.DataSourceMetadata;

public interface ILocalisedJsonResourceProvider{
    IReadOnlyDictionary<string, string> GetResourceTranslations(string resource, CultureInfo culture);
}
