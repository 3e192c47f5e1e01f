using System;
using System.Reflection;
using System.Resources;

namespace Pelvazo.Localization
{
    /// <summary>
    /// Hands out the resource managers of the generated text classes. The program may register its own
    /// resource manager type (<see cref="ResourceManagerType"/>, e.g. one that reads translated texts);
    /// without one, texts come from the assemblies' embedded resources.
    /// </summary>
    public static class ResourceManagerProvider
    {
        public static Type ResourceManagerType { get; set; }

        public static IResourceManager GetResourceManager(Type resourceType)
        {
            if (ResourceManagerType == null)
                return new EmbeddedResourceManager(resourceType);

            // The registered type needs a public constructor taking one Type; otherwise
            // CreateInstance throws.
            var manager = Activator.CreateInstance(ResourceManagerType, new object[] { resourceType });
            // The cast throws unless the registered type implements IResourceManager.
            return (IResourceManager)manager;
        }

        public static IResourceManager GetResourceManager(string baseName, Assembly assembly)
        {
            if (ResourceManagerType == null)
                return new EmbeddedResourceManager(baseName, assembly);

            // Here the constructor must take (string, Assembly) in that order.
            var manager = Activator.CreateInstance(ResourceManagerType, new object[] { baseName, assembly });
            return (IResourceManager)manager;
        }

        /// <summary>The plain resource manager over an assembly's embedded resources.</summary>
        private sealed class EmbeddedResourceManager : ResourceManager, IResourceManager
        {
            public EmbeddedResourceManager(Type resourceType)
                : base(resourceType)
            {
            }

            public EmbeddedResourceManager(string baseName, Assembly assembly)
                : base(baseName, assembly)
            {
            }
        }
    }
}
