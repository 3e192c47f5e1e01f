/*
 * Rewrites a localized string so its translations are keyed by specific cultures. Each original
 * culture is expanded through the dominant-subculture provider. Each resulting culture then takes
 * the text of the nearest culture, itself first and then its parents, that the source has. The
 * default value is kept unchanged.
 */
using Pelvazo.Collections;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
	internal class CanMapNeutralTranslationsToDominantCulture : ICanMapNeutralTranslationsToDominantCulture
	{
		private IDominantSubCultureProvider _dominantSubCultureProvider;

		public CanMapNeutralTranslationsToDominantCulture(IDominantSubCultureProvider dominantSubCultureProvider)
		{
			_dominantSubCultureProvider = dominantSubCultureProvider;
		}

		public CLocalizedString MapNeutralTranslationsToDominant(CLocalizedString source)
		{
			// Mapping the Translations. For each existing Translation, try to find
			// a target language that is dominant
			var origTranslations = source.Translations;

			// Duplicates are removed after expansion. So if keys 'de' and 'de-DE' both yield
			// 'de-DE', there is one entry, valued from 'de-DE' because a culture is tried before
			// its parents.
			IEnumerable<CTranslation> translations =
				from culture in origTranslations.Keys.Select(c => CultureInfo.GetCultureInfo((string)c))
					.SelectMany(_dominantSubCultureProvider.GetDominantSubCulturesIfNeutral).Distinct()
				select new CTranslation(CultureName(culture),
                    origTranslations[IterateParentsIncludingSelf(culture).Select(CultureName).First(origTranslations.ContainsKey)].Value);

			return new CLocalizedString(source.DefaultValue, translations);
		}

		/// <summary>
		/// Yields the culture, then its parents, stopping before the culture that is its own
		/// parent.
		/// </summary>
		private static IEnumerable<CultureInfo> IterateParentsIncludingSelf(CultureInfo culture) =>
			culture.Iterate(c => c.Parent).Skip(1).TakeWhile(c => !Equals(c, c.Parent)).Prepend(culture);
		private static CCultureName CultureName(CultureInfo culture) => new (culture.Name);
	}
}
