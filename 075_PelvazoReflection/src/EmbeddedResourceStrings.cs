using System;
using System.Reflection;

namespace Pelvazo.Reflection
{
    /// <summary>
    /// Text of an assembly's embedded resources, by full manifest resource name.
    /// </summary>
    public static class EmbeddedResourceStrings
    {
        public static bool HasEmbeddedResourceString(this Assembly assembly, string resourceName)
            => assembly.GetManifestResourceInfo(resourceName) != null;

        /// <summary>
        /// The resource read as UTF-8 text (a byte order mark is dropped); throws when the assembly
        /// has no resource of that name or it can't be read.
        /// </summary>
        public static string GetEmbeddedResourceString(this Assembly assembly, string resourceName)
            => assembly.GetStringResource(resourceName)
               ?? throw new InvalidOperationException($"Embedded resource '{resourceName}' not found in {assembly.GetName().Name}");
    }
}
