/*
 * Fills in missing translations for each supported culture other than "en" and writes the results
 * into embedded XML resources. AutoTranslate starts one task per locale and blocks until all of
 * them finish. Each task exports that locale's language data and sends the English values of keys
 * with no translation to the translation web service. It then serializes the whole data set and
 * writes it over the locale's resource in the assembly that defines LanguageData.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autofac;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Text;

// ReSharper disable once CheckNamespace
namespace GarmeFen.Portal.Helpers
{
    public class EmbeddedTranslationFileAutoTranslator : IEmbeddedTranslationFileAutoTranslator
    {
        public EmbeddedTranslationFileAutoTranslator(
            ILanguageExporterFactory languageExporterFactory,
            ITranslationWebService translationWebService,
            IEmbeddedResourceXmlWriter embeddedResourceXmlWriter)
        {
            _languageExporterFactory = languageExporterFactory;
            _translationWebService = translationWebService;
            _embeddedResourceXmlWriter = embeddedResourceXmlWriter;
        }

        public void AutoTranslate(CancellationToken cancellationToken)
        {
            // Blocks the calling thread; if any locale task fails or is cancelled, Task.WaitAll
            // throws an AggregateException after the tasks complete.
            Task.WaitAll(GarmeFen.Core.Settings.New.AvailableCultures.SupportedCultures
                .Where(l => l != "en")
                .Select(locale => Task.Run(() => AutoTranslate(locale, cancellationToken), cancellationToken))
                .ToArray());
        }

        private async Task AutoTranslate(string locale, CancellationToken cancellationToken)
        {
            LanguageData translations = _languageExporterFactory.GetExporter(locale).Export();

            // Only keys whose TranslatedValue is null or empty are sent, so existing translations
            // are kept. The new values reach the written resource only through these key objects
            // taken from translations.
            LanguageKey[] keysWithMissingTranslations = translations.Keys
                .Where(key => key.TranslatedValue.IsNullOrEmpty())
                .ToArray();

            await AutoTranslateKeys(locale, keysWithMissingTranslations, cancellationToken);

            UpdateEmbeddedTranslation(locale, translations);
        }

        private void UpdateEmbeddedTranslation(string locale, LanguageData newTranslations)
        {
            // The resource name is resolved against the same assembly that the writer updates
            // below.
            var assemblyLanguageResourceNameProvider = new AssemblyLanguageProvider(typeof(LanguageData).Assembly);
            string languageResourceName = assemblyLanguageResourceNameProvider.GetLanguageResourceName(locale);

            _embeddedResourceXmlWriter.Write(typeof(LanguageData).Assembly,
                languageResourceName, new XDocument(newTranslations.Serialize(true)));
        }

        private async Task AutoTranslateKeys(string locale, LanguageKey[] keysWithMissingTranslations,
            CancellationToken cancellationToken)
        {
            string[] translations = await _translationWebService.Translate(
                keysWithMissingTranslations.Select(key => key.EnglishValue).ToArray(), locale, "en-US", cancellationToken);

            // Results are matched to keys by position, so the service must return one string per
            // input in the same order. For example, English values ["Save", "Close"] give results
            // [0] and [1] for those two keys.
            keysWithMissingTranslations.ForEach((LanguageKey key, int i) => key.TranslatedValue = translations[i]);
        }

        private ILanguageExporterFactory _languageExporterFactory;
        private ITranslationWebService _translationWebService;
        private IEmbeddedResourceXmlWriter _embeddedResourceXmlWriter;
    }
}
