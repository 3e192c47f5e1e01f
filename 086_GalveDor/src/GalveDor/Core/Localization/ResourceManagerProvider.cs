/*
 * Builds ResourceManager instances for a resource type or for a base name and assembly. While no
 * replacement type is set, it returns the built-in ResourceManager; otherwise it creates that type
 * by reflection with the same arguments.
 */
using System;
using System.Reflection;
using System.Resources;

namespace GalveDor.Core.Localization
{
    internal static class ResourceManagerProvider
    {
        public static Type ResourceManagerType { get; set; }

        public static ResourceManager GetResourceManager(Type resourceType)
        {
            if (ResourceManagerType == null)
                return new ResourceManager(resourceType);

            // The set type needs a public constructor taking these arguments, and it must derive
            // from ResourceManager, or the cast throws.
            var manager = Activator.CreateInstance(ResourceManagerType, new object[] { resourceType });
            return (ResourceManager)manager;
        }

        public static ResourceManager GetResourceManager(string baseName, Assembly assembly)
        {
            if (ResourceManagerType == null)
                return new ResourceManager(baseName, assembly);

            var manager = Activator.CreateInstance(ResourceManagerType, new object[] { baseName, assembly });
            return (ResourceManager)manager;
        }
    }
}
