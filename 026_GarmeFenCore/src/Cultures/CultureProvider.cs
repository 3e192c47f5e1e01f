/*
 * Holds three cultures fixed at construction and returns them one by one or bundled in a
 * CultureSet.
 */
using System.Globalization;

namespace GarmeFen.Core.Cultures
{
    public class CultureProvider : ICultureProvider
    {
        public CultureProvider(CultureInfo contentCulture, CultureInfo formattingCulture, CultureInfo cubeCulture)
        {
            ContentCulture = contentCulture;
            FormattingCulture = formattingCulture;
            CubeCulture = cubeCulture;
        }

        public CultureInfo ContentCulture { get; }
        public CultureInfo FormattingCulture { get; }
        public CultureInfo CubeCulture { get; }
        /// <summary>
        /// Builds a new CultureSet on every read, so changing a returned set never alters this
        /// provider's properties.
        /// </summary>
        public CultureSet CultureSet => new CultureSet { Content = ContentCulture, Formatting = FormattingCulture, Cube = CubeCulture };
    }
}
