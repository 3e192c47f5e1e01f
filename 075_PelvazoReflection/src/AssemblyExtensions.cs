using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelvazo.Reflection
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The assembly's types that load; types whose dependencies are missing are left out
        /// instead of failing the whole call.
        /// </summary>
        public static IEnumerable<Type> GetTypesSafe(this Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
