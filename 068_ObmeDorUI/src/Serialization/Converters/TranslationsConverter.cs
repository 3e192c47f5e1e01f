/*
 * Converts between a LocalizableString and its serialized Translations form. The default-culture
 * text is kept apart from the translations, and only the other cultures go into the Cultures
 * dictionary.
 */
namespace ObmeDor.UI.Serialization.Converters
{
    using System.Collections.Generic;
    using System.Linq;
    using GarmeFen.Core.Localization;
    using GarmeFen.Core.Resources.SerializationModels;

    internal static class TranslationsConverter
    {
        public static Translations ToTranslations(this LocalizableString localizableString)
        {
            // ToDictionary throws if two culture strings share a culture name. When no non-default
            // cultures remain, Translations.Empty is returned, so the Differentiator is dropped as
            // well.
            var cultures = localizableString.CultureStrings
                .Where(c => c.Culture != LocalizableString.DefaultCultureName)
                .ToDictionary(c => c.Culture, c => (object)c.Value);

            if (!cultures.Any())
            {
                return Translations.Empty;
            }

            return new Translations
            {
                Cultures = cultures,
                Differentiator = localizableString.Differentiator
            };
        }

        public static LocalizableString ToLocalizableString(this string defaultCultureValue, Translations translations)
        {
            // A default Differentiator is read as having no translations, and Cultures is not read
            // at all. Otherwise Cultures must be a Dictionary<string, object> holding string
            // values, or the casts throw.
            if (translations.Differentiator == default)
            {
                return new LocalizableString(defaultCultureValue);
            }

            return new LocalizableString(defaultCultureValue)
            {
                Differentiator = translations.Differentiator,
                CultureStrings = ((Dictionary<string, object>)translations.Cultures)
                    .Select(kvp => new CultureString(kvp.Key, (string)kvp.Value))
                    .ToArray()
            };
        }
    }
}
