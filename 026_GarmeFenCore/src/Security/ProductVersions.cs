/*
 * Holds two version constants and parses a version string from its first three characters with the
 * invariant culture, so "6.5.100" gives 6.5.
 */
using System.Globalization;

#pragma warning disable 1591 // Suppressing warnings about missing documentation in public classes and members.

namespace GarmeFen.Core.Security
{
    public static class ProductVersions
    {
        public const float BI2014Version = 6.4f;
        public const float BI2015Version = 6.5f;

        public static float ParseVersion(string productVersion)
        {
            return float.Parse(productVersion.Substring(0, 3), CultureInfo.InvariantCulture);
        }
    }
}
