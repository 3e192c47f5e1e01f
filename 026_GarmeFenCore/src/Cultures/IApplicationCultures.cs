/*
 * Maps any culture to the nearest culture the application supports.
 */
using System.Globalization;

namespace GarmeFen.Core.Cultures;

public interface IApplicationCultures
{
    CultureInfo FindNearestSupportedCulture(CultureInfo culture);
}
