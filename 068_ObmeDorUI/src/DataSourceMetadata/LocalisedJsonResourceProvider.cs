/*
 * Loads a JSON map from text keys to default-language strings and, when a matching file exists,
 * overlays translations for a culture. GetResourceTranslations tries culture-suffixed file names
 * from most to least specific and reads the first one it finds. DeserializeTranslationFile then
 * keeps the master's keys and, for each key, uses the translated text only when it was made from
 * the same default text; otherwise the master value stays.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Pelvazo.Collections;
using ObmeDor.UI.Modules;
using Pelvazo.Text;

namespace ObmeDor.UI.DataSourceMetadata
{
    [SingleInstance(As = new[] { typeof(ILocalisedJsonResourceProvider) })]
    public class LocalisedJsonResourceProvider : ILocalisedJsonResourceProvider
    {
        private readonly IFileTranslationResourceReader resourceReader;

        public LocalisedJsonResourceProvider(IFileTranslationResourceReader resourceReader)
        {
            this.resourceReader = resourceReader;
        }

        public IReadOnlyDictionary<string, string> GetResourceTranslations(string resource, CultureInfo culture)
        {
            // Without the master file there is nothing to translate, so an empty map is returned
            // and no culture file is looked up.
            if (!resourceReader.Exists(resource))
            {
                return new Dictionary<string, string>();
            }

            var masterFileTranslations = DeserializeMasterFile(resource);

            // For resource texts.json and culture fr-CA the order is texts_fr-CA.json, then the
            // parent texts_fr.json, then the parent's specific culture texts_fr-FR.json, and
            // finally the master values.
            var specificCulture = CultureInfo.CreateSpecificCulture(culture.Name);
            var cultureResource = RenameResource(resource, specificCulture);

            if (resourceReader.Exists(cultureResource))
            {
                return DeserializeTranslationFile(cultureResource, masterFileTranslations);
            }

            var neutralCulture = specificCulture.Parent;
            var fallbackResource = RenameResource(resource, neutralCulture);

            if (resourceReader.Exists(fallbackResource))
            {
                return DeserializeTranslationFile(fallbackResource, masterFileTranslations);
            }

            var neutralCultureSpecific = CultureInfo.CreateSpecificCulture(neutralCulture.Name);
            var neutralResource = RenameResource(resource, neutralCultureSpecific);

            if (resourceReader.Exists(neutralResource))
            {
                return DeserializeTranslationFile(neutralResource, masterFileTranslations);
            }

            return masterFileTranslations;
        }

        private Dictionary<string, string> DeserializeMasterFile(string resource)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(resourceReader.Read(resource));
        }

        private Dictionary<string, string> DeserializeTranslationFile(string resource,
            IReadOnlyDictionary<string, string> masterFileTranslations)
        {
            var serializedTranslations = resourceReader.Read(resource);
            var translations = JsonConvert.DeserializeObject<Dictionary<string, Translation>>(serializedTranslations);

            // The result has exactly the master's keys; entries that exist only in the translation
            // file are dropped.
            return masterFileTranslations.ToDictionary(
                pair => pair.Key,
                pair => MatchingTranslation(translations.Get(pair.Key), pair.Value));
        }

        private static string MatchingTranslation(Translation translation, string defaultCultureValue)
        {
            // A translation is rejected when it is missing or when Translated fails
            // IsNotEmptyOrWhiteSpace. It is also rejected when its Untranslated text no longer
            // matches the current master text, so strings whose default text has changed fall back
            // to the master value.
            if (translation == null
                || NormalizeEnglishValueForComparison(translation.Untranslated)
                != NormalizeEnglishValueForComparison(defaultCultureValue)
                || !translation.Translated.IsNotEmptyOrWhiteSpace())
            {
                return defaultCultureValue;
            }

            return translation.Translated;
        }

        private static string NormalizeEnglishValueForComparison(string englishValue)
        {
            return NormalizeNewLines(englishValue.Trim());
        }

        private static string NormalizeNewLines(string input)
        {
            // A lone \n becomes \r\n, and the lookbehind leaves existing \r\n pairs as they are,
            // so "a\nb" and "a\r\nb" compare equal.
            return LineFeedWithoutCarriageReturn.Replace(input, "\r\n");
        }

        private static string RenameResource(string resourceName, CultureInfo culture)
        {
            // Replace changes every ".json" occurrence in the name, not just the extension.
            return resourceName.Replace(".json", "_" + culture.Name + ".json");
        }

        private static readonly Regex LineFeedWithoutCarriageReturn = new Regex(
              "(?<!\\r)\\n",
              RegexOptions.Compiled);
    }

    public class Translation
    {
        public string Untranslated { get; set; }
        public string Translated { get; set; }
    }
}
