using System;
using System.Linq;
using System.Reflection;

namespace Pelvazo.Reflection
{
    public static class ResourceAssemblyExtensions
    {
        /// <summary>
        /// The loaded assembly that embeds a manifest resource of this name, or null when none does.
        /// </summary>
        public static Assembly GetAssemblyForResource(this string resourceName)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic)
                .FirstOrDefault(assembly => assembly.GetManifestResourceNames().Contains(resourceName, StringComparer.Ordinal));
        }
    }
}
