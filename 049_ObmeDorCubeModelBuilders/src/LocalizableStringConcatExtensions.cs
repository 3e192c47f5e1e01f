using System.Linq;
using GarmeFen.Core.Localization;

namespace ObmeDor.CubeModelBuilders
{
    /// <summary>
    /// Joins texts culture by culture (MeasureGenerator appends a localized suffix to a caption):
    /// each culture's value is the first text's value followed by the second's, a culture one of
    /// them lacks taking its default value.
    /// </summary>
    internal static class LocalizableStringConcatExtensions
    {
        public static LocalizableString Concat(this LocalizableString first, string second) =>
            first.Concat(new LocalizableString(second));

        public static LocalizableString Concat(this LocalizableString first, LocalizableString second)
        {
            var result = new LocalizableString(first.DefaultCultureValue + second.DefaultCultureValue);
            var cultures = first.CultureStrings.Concat(second.CultureStrings).Select(c => c.Culture)
                .Where(c => c != LocalizableString.DefaultCultureName).Distinct();
            foreach (var culture in cultures)
            {
                result.ImportTranslation(culture,
                    (first.GetValueForCulture(culture) ?? first.DefaultCultureValue) +
                    (second.GetValueForCulture(culture) ?? second.DefaultCultureValue));
            }
            return result;
        }
    }
}
