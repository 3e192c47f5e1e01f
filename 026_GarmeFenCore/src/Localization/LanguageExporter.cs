/*
 * Builds the LanguageData that is offered for translation into one locale. The key names and
 * English texts come from the localization providers. Existing translations come from the first
 * language provider that returns a non-empty language for that locale. Without localization
 * providers, Export returns the locale with an empty key list.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Core.Localization
{
    public class LanguageExporter : ILanguageExporter
    {
        
        public LanguageExporter (string locale ,IEnumerable<ILanguageProvider> languageProviders)
        {
            _locale = locale;
            _languageProviders = languageProviders;
        }

        public LanguageExporter (string locale, IEnumerable<ILocalizationProvider> localizationKeysProviders ,IEnumerable<ILanguageProvider> languageProviders):this(locale,languageProviders)
        {
            _localizationKeysProviders = localizationKeysProviders;
        }

        public LanguageExporter(string locale, ILocalizationProvider localizationKeysProviders, IEnumerable<ILanguageProvider> languageProviders) : this(locale,localizationKeysProviders.ToEnumerable(), languageProviders) { }

        public LanguageData Export ()
        {
            var languageITranslate = new LanguageData { Locale = _locale };

            if(_localizationKeysProviders != null)
            {
                // Select is lazy, so FirstOrDefault stops querying providers at the first
                // non-empty result. When none has the locale, null is passed on and no
                // translations are carried over.
                var existingTargetLanguage = _languageProviders.Select(p => p.GetLanguage(_locale)).NotDefaultOrEmpty().FirstOrDefault();

                languageITranslate.Keys.AddRange(AllLanguageKeys(existingTargetLanguage));
            }

            return languageITranslate;
        }

        private IEnumerable<LanguageKey> AllLanguageKeys (Language existingTargetLanguage)
        {
            // Distinct uses LanguageKey.Equals on Name and UniqueId, so when several providers
            // yield the same key, only the first survives. The result is sorted by UniqueId, then
            // by Name.
            return _localizationKeysProviders
                .SelectMany(p => p.GetExportableKeys(_locale, existingTargetLanguage))
                .Distinct()
                .OrderBy(key => key.UniqueId)
                .ThenBy(key => key.Name);
        }

        private readonly IEnumerable<ILocalizationProvider> _localizationKeysProviders;
        private string _locale;
        private IEnumerable<ILanguageProvider> _languageProviders;
    }
}
