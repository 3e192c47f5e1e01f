/*
 * Chooses each culture from an ordered list of optional providers, taking the first one that
 * yields a value, and otherwise asks a fallback provider. Formatting and cube cultures try the
 * first good content culture before the fallback. Nothing is cached, so every property read
 * queries the providers again.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Cultures;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Localization
{
    public class BestCultureProvider : ICultureProvider
    {
        /// <summary>
        /// Order is priority: the earliest provider that supplies a culture wins.
        /// </summary>
        private readonly IEnumerable<IMightProvideCultureInfo> _goodCultureProviders;

        private readonly ICultureProvider _fallbackCultureProvider;

        public BestCultureProvider(
            IEnumerable<IMightProvideCultureInfo> goodCultureProviders,
            ICultureProvider fallbackCultureProvider)
        {
            _goodCultureProviders = goodCultureProviders;
            _fallbackCultureProvider = fallbackCultureProvider;
        }

        public CultureInfo ContentCulture => GoodContentCulture.OrNull() ?? _fallbackCultureProvider.ContentCulture;

        public CultureInfo FormattingCulture => GoodFormattingCulture.OrNull() ?? GoodContentCulture.OrNull() ?? _fallbackCultureProvider.FormattingCulture;

        public CultureInfo CubeCulture => GoodCubeCulture.OrNull() ?? GoodContentCulture.OrNull() ?? _fallbackCultureProvider.CubeCulture;

        /// <summary>
        /// Reads all three properties, so the providers are queried once per property on each
        /// access.
        /// </summary>
        public CultureSet CultureSet => new CultureSet { Content = ContentCulture, Formatting = FormattingCulture, Cube = CubeCulture };

        private Maybe<CultureInfo> GoodContentCulture => GoodCulture(p => p.ContentCulture);

        private Maybe<CultureInfo> GoodFormattingCulture => GoodCulture(p => p.FormattingCulture);

        private Maybe<CultureInfo> GoodCubeCulture => GoodCulture(p => p.CubeCulture);

        private Maybe<CultureInfo> GoodCulture(System.Func<IMightProvideCultureInfo, Maybe<CultureInfo>> getCulture)
        {
            // Walks the providers in order, keeps only the cultures actually supplied, and takes
            // the first of them, or none.
            return _goodCultureProviders.Select(getCulture).Values().FirstOrNone();
        }
    }
}
