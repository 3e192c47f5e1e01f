/*
 * Wraps another ILanguageProvider and stores its result for each locale, so the inner provider is
 * asked only once per locale. OnNext empties the cache, so the next requests fetch fresh data.
 */
using System.Collections.Generic;
using Pelvazo.Collections;

namespace GarmeFen.Core.Localization
{
    public class CachingLanguageProvider : ILanguageProvider, IDatabaseConfiguredObserver
    {
        private readonly ILanguageProvider _languageProvider;
        private readonly Dictionary<string, Language> _languageCache;

        public CachingLanguageProvider(ILanguageProvider languageProvider)
        {
            _languageProvider = languageProvider;
            _languageCache = new Dictionary<string, Language>();
        }

        public Language GetLanguage(string locale)
        {
            if (!_languageCache.ContainsKey(locale))
            {
                // A null result is stored too, so a locale that has no language is not looked up
                // again until the cache is cleared.
                return _languageCache[locale] = _languageProvider.GetLanguage(locale);
            }

            return _languageCache.Get(locale);
        }

        public void OnNext()
        {
            _languageCache.Clear();
        }
    }
}
