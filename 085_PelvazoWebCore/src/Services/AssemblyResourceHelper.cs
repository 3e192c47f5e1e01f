/*
 * Maps an application-relative path to a manifest resource name: it strips "~/", turns slashes
 * into dots and prefixes the assembly's simple name.
 */
using System;
using System.Reflection;

namespace Pelvazo.Web.Core.Services
{
    internal class AssemblyResourceHelper
    {
        public static string ResourceNameFromPath(Assembly assembly, string path)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");
            if (path == null)
                throw new ArgumentNullException("path");

            // Assembly "Web.Core" with "~/Views/Home.html" gives "Web.Core.Views.Home.html". Every
            // "~/" is removed, not only a leading one.
            var resourceName = path.Replace("~/", string.Empty)
                .Replace("/", ".");

            return FullyQualifiedResourceName(resourceName, assembly.GetName().Name);
        }

        public static string FullyQualifiedResourceName(string resourceName, string referenceAssemblyName)
        {
            return referenceAssemblyName + "." + resourceName;
        }
    }
}
