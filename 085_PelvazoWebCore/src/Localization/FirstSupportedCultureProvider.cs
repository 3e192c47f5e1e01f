/*
 * Serves as a fallback that gives one culture for content, formatting and cube alike. It picks the
 * first name in the supported list that matches an available culture, or else the first available
 * culture. The result is computed again on each property access.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using New = GarmeFen.Core.Settings.New;

namespace Pelvazo.Web.Core.Localization
{
    public class FirstSupportedCultureProvider : ICultureProvider
    {
        private readonly New.AvailableCultures _cultures;

        private readonly IReadOnlyList<string> _supportedCultures;

        public FirstSupportedCultureProvider(New.AvailableCultures cultures, IReadOnlyList<string> supportedCultures)
        {
            _cultures = cultures;
            _supportedCultures = supportedCultures;
        }

        public CultureInfo ContentCulture => GetFirstSupportedContentCulture();

        public CultureInfo FormattingCulture => GetFirstSupportedContentCulture();

        public CultureInfo CubeCulture => GetFirstSupportedContentCulture();

        public CultureSet CultureSet => new CultureSet { Content = ContentCulture, Formatting = FormattingCulture, Cube = CubeCulture };

        private CultureInfo GetFirstSupportedContentCulture()
        {
            // Read once per call so every lookup below uses the same collection; an empty
            // collection makes First throw InvalidOperationException.
            IReadOnlyCollection<CultureInfo> availableCultures = _cultures.Value;

            // For example, supported ["de-DE", "en-US"] and available [en-US, fr-FR]: de-DE finds
            // nothing, en-US matches, so en-US is returned; with no match at all, en-US wins as
            // the first available.
            return _supportedCultures
                .Select(c => FindMatchingCulture(availableCultures, c))
                .NotDefaultOrEmpty()
                .FirstOrDefault() ?? availableCultures.First();
        }

        private static CultureInfo FindMatchingCulture(IEnumerable<CultureInfo> availableCultures, string cultureName)
        {
            // Names are compared with ordinal, case-sensitive string equality, so "en-us" does not
            // match "en-US".
            return availableCultures.FirstOrDefault(c => c.Name == cultureName);
        }
    }
}
