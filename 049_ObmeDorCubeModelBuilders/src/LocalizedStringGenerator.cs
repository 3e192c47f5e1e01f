/*
 * Converts a localizable string into a cube localized string: the default-culture value becomes
 * the base text and every other culture becomes a translation.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.CubeModel;

namespace ObmeDor.CubeModelBuilders
{
    [SingleInstance(As = new[] { typeof(ILocalizedStringGenerator) })]
    public class LocalizedStringGenerator : ILocalizedStringGenerator
    {
        public CLocalizedString Generate(ILocalizableString localizableString)
        {
            // Empty or null input yields null rather than an empty localized string, so callers
            // may receive null captions and descriptions.
            if (localizableString.IsNullOrEmpty())
            {
                return null;
            }

            // The default culture is filtered out because it is already carried as the base value;
            // keeping it would duplicate it as a translation.
            var cTranslations = localizableString.CultureStrings.Where(c => c.Culture != LocalizableString.DefaultCultureName).Select(c => new CTranslation(
                new CCultureName(c.Culture),
                c.Value));

            return new CLocalizedString(localizableString.DefaultCultureValue, cTranslations);
        }
    }
}
