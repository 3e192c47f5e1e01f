using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Extension methods for resource store file descriptors.
    /// </summary>
    public static class ResourceStoreFileDescriptorExtensions
    {
        /// <summary>
        /// Calls <paramref name="inMemory"/>, <paramref name="subResource"/> or <paramref name="removed"/> based on the type of <paramref name="storedFileDescriptor"/>.
        /// </summary>
        public static T Match<T>(this IResourceStoredFileDescriptor storedFileDescriptor, [InstantHandle] Func<InMemoryResourceFile, T> inMemory, [InstantHandle] Func<ISubResourceFile, T> subResource, [InstantHandle] Func<RemovedStoredFile, T> removed)
        {
            // Order matters: an object matching several cases is handled by the first, in-memory
            // before sub-resource before removed.
            switch (storedFileDescriptor)
            {
                case InMemoryResourceFile inMemoryFile:
                    return inMemory(inMemoryFile);
                case ISubResourceFile subResourceFile:
                    return subResource(subResourceFile);
                case RemovedStoredFile removedFile:
                    return removed(removedFile);
            }

            // Any other descriptor implementation is rejected rather than silently ignored.
            throw new ArgumentOutOfRangeException(nameof(storedFileDescriptor));
        }
    }
}
