/*
 * Converts between LocalizableString and its stored Translations form, in both directions.
 * ToTranslations leaves out the default culture, which is stored apart, and keys every other
 * culture's text by culture name. ToLocalizableString rebuilds the string from the default text
 * plus those cultures.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.SerializationModels;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// A localizable string as stored: the default-culture text apart, the other cultures in
    /// Translations. Same rules as 068's (internal) ObmeDor.UI.Serialization.Converters.TranslationsConverter,
    /// which 030 cannot reach.
    /// </summary>
    internal static class TranslationsConverter
    {
        public static Translations ToTranslations(this LocalizableString localizableString)
        {
            // ToDictionary throws ArgumentException if two non-default entries share a culture
            // name.
            var cultures = localizableString.CultureStrings
                .Where(c => c.Culture != LocalizableString.DefaultCultureName)
                .ToDictionary(c => c.Culture, c => (object)c.Value);

            // With only the default culture present, the shared Translations.Empty is returned and
            // the Differentiator is dropped.
            if (!cultures.Any())
                return Translations.Empty;

            return new Translations { Cultures = cultures, Differentiator = localizableString.Differentiator };
        }

        public static LocalizableString ToLocalizableString(this string defaultCultureValue, Translations translations)
        {
            // A null Translations, or one whose Differentiator equals its default, yields the
            // default text alone, even if Cultures holds entries.
            if (translations == null || translations.Differentiator == default)
                return new LocalizableString(defaultCultureValue);

            return new LocalizableString(defaultCultureValue)
            {
                Differentiator = translations.Differentiator,
                CultureStrings = translations.Cultures.Select(kvp => new CultureString(kvp.Key, kvp.Value?.ToString())).ToArray()
            };
        }
    }
}
