/*
 * IsNullOrDefault is true for null or for the type's default value. For example, (int?)0 gives
 * true and (int?)5 gives false.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Utilities
{
    public static class ObjectExtensions
    {
        [ContractAnnotation("nullable:null => true")]
        public static bool IsNullOrDefault<T>(this T? nullable)
            where T : struct
        {
            return !nullable.HasValue || nullable.Value.Equals(default(T));
        }
    }
}
