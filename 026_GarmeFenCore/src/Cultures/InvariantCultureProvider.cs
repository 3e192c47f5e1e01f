/*
 * Supplies the invariant culture for content, formatting and cube, so results never depend on user
 * or machine settings.
 */
using System.Globalization;

namespace GarmeFen.Core.Cultures
{
    public class InvariantCultureProvider : ICultureProvider
    {
        public CultureInfo ContentCulture => CultureInfo.InvariantCulture;
        public CultureInfo FormattingCulture => CultureInfo.InvariantCulture;
        public CultureInfo CubeCulture => CultureInfo.InvariantCulture;
        /// <summary>
        /// Each read builds a fresh set that holds the invariant culture three times.
        /// </summary>
        public CultureSet CultureSet => new CultureSet { Content = ContentCulture, Formatting = FormattingCulture, Cube = CubeCulture };
    }
}
