using System.Globalization;

namespace GarmeFen.Core.Cultures
{
    /// <summary>
    /// The three cultures a piece of work runs under: Content (texts), Formatting (numbers and
    /// dates) and Cube (the cube's captions).
    /// </summary>
    public class CultureSet
    {
        public CultureInfo Content { get; set; } = CultureInfo.InvariantCulture;
        public CultureInfo Formatting { get; set; } = CultureInfo.InvariantCulture;
        public CultureInfo Cube { get; set; } = CultureInfo.InvariantCulture;

        /// <summary>The application's default culture for all three.</summary>
        public static CultureSet Default => Uniform(ApplicationCultures.DefaultCulture);

        public static CultureSet Invariant => Uniform(CultureInfo.InvariantCulture);

        private static CultureSet Uniform(CultureInfo culture) =>
            new CultureSet { Content = culture, Formatting = culture, Cube = culture };
    }
}
