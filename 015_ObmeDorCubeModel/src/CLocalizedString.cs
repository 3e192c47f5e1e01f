/*
 * Holds a default string plus translations looked up by culture, all set once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.CubeModel;

public class CLocalizedString : ICLocalizedString
{
    public CLocalizedString(string defaultValue, IEnumerable<CTranslation> translations)
    {
        DefaultValue = defaultValue ?? throw new ArgumentNullException(nameof(defaultValue));
        // ToDictionary throws if translations is null or two share a culture.
        Translations = translations.ToDictionary(t => t.Culture);
    }

    public string DefaultValue { get; }
    public IReadOnlyDictionary<CCultureName, CTranslation> Translations { get; }
    /// <summary>
    /// Builds a new empty instance on each access.
    /// </summary>
    public static CLocalizedString Empty => new(string.Empty, Array.Empty<CTranslation>());
}
