using System.Globalization;

namespace GarmeFen.Core.Settings
{
    /// <summary>
    /// Maps any culture to a supported one.
    /// </summary>
    public interface IApplicationCultures
    {
        /// <summary>
        /// This method returns the best supported culture to match the given culture.
        /// </summary>
        CultureInfo FindNearestSupportedCulture(CultureInfo culture);
    }
}
