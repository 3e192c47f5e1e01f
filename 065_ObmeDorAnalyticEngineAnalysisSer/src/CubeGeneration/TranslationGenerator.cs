/*
 * Builds per-language caption and description translations for a model object. Neutral-culture
 * translations in both strings are first mapped onto dominant cultures. Each caption translation
 * then becomes one entry keyed by the culture's LCID. The model's default culture, expanded to its
 * dominant sub-cultures when it is neutral, adds entries with the caption's default value for
 * cultures the caption has no translation for. A null caption yields no translations.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.CubeModel;
using Pelvazo.Utilities;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal class TranslationGenerator : ITranslationGenerator
    {
        private readonly IReadOnlyModel _model;
        private readonly IDominantSubCultureProvider _dominantSubCultureProvider;
        private readonly ICanMapNeutralTranslationsToDominantCulture _canMapNeutralTranslationsToDominantCulture;

        public TranslationGenerator(IReadOnlyModel model, IDominantSubCultureProvider dominantSubCultureProvider, ICanMapNeutralTranslationsToDominantCulture canMapNeutralTranslationsToDominantCulture)
        {
            _model = model;
            _dominantSubCultureProvider = dominantSubCultureProvider;
            _canMapNeutralTranslationsToDominantCulture = canMapNeutralTranslationsToDominantCulture;
        }

        public Translation[] GenerateTranslations(CLocalizedString caption, CLocalizedString description)
        {
            return GenerateTranslationsAndDefaults(
                MapNeutralTranslationsToDominant(caption),
                MapNeutralTranslationsToDominant(description)
            ).ToArray();
        }

        private IEnumerable<Translation> GenerateTranslationsAndDefaults(CLocalizedString caption, CLocalizedString description)
        {
            // Example: take a caption translated only into de-DE, and a model default culture that
            // the provider expands to en-US. The result is a de-DE entry with the translated
            // caption, followed by an en-US entry with the caption default.
            return caption == null
                        ? new Translation[] { }
                        : caption
                            .Translations
                            .Select(t => new Translation
                            {
                                Language = CultureInfo.GetCultureInfo(t.Key).LCID,
                                Caption = t.Value.Value,
                                Description = GetDescriptionForCulture(description, t.Key),
                            })
                            .Concat(GetDefaultTranslations(caption, description));
        }

        private IEnumerable<Translation> GetDefaultTranslations(CLocalizedString caption, CLocalizedString description)
        {
            // Cultures already among the caption's translations are skipped, so a culture with its
            // own caption translation does not also get a default entry.
            return _dominantSubCultureProvider.GetDominantSubCulturesIfNeutral(CultureInfo.GetCultureInfo(_model.DefaultCultureName))
                .Where(culture => !caption.Translations.ContainsKey(new CCultureName(culture.Name)))
                .Select(culture => new Translation
                {
                    Language = culture.LCID,
                    Caption = caption.DefaultValue,
                    Description = GetDescriptionForCulture(description, new CCultureName(culture.Name)),
                });
        }

        private static string GetDescriptionForCulture(CLocalizedString description, CCultureName culture)
        {
            // Uses the description's translation for the culture when that translation exists and
            // its value is not null, otherwise the description's default value; a null description
            // gives a null description.
            return description?.Translations.Get(culture)?.Value ?? description?.DefaultValue;
        }

        private CLocalizedString MapNeutralTranslationsToDominant(CLocalizedString localized)
        {
            return localized.Safe(_canMapNeutralTranslationsToDominantCulture.MapNeutralTranslationsToDominant);
        }
    }
}
