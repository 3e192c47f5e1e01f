/*
 * Reads, replaces and clears a resource's stored file by switching its descriptor between three
 * states: an in-memory file, a file held in a sub-resource, and a removed marker. SetFile first
 * checks that the resource's type allows the blob type as a child. It then stores the blob in
 * memory and remembers the id of any earlier stored file. ClearFile moves the descriptor back to a
 * sub-resource or a removed marker, so that a later save knows which earlier file to drop.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.Resources
{
    public class StoredFileManager : IStoredFileManager
    {
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IResourceTypeInfoManager resourceTypeInfoManager;

        public StoredFileManager(IInsecureResourceService insecureResourceService, IResourceTypeInfoManager resourceTypeInfoManager)
        {
            this.insecureResourceService = insecureResourceService;
            this.resourceTypeInfoManager = resourceTypeInfoManager;
        }

        public Blob GetFile(IResourceWithStoredFile resource)
        {
            return resource.StoredFileDescriptor.Content;
        }

        public void SetFile(IResourceWithStoredFile resource, Blob file)
        {
            ThrowIfInvalidChildType(resource, file);

            // Whatever the current state, the new blob becomes an in-memory file. The id of the
            // previous file is carried over, or taken from the sub-resource's content; that id is
            // null when the sub-resource has no content.
            resource.StoredFileDescriptor =
                resource.StoredFileDescriptor.Match(inMemory => new InMemoryResourceFile(file, inMemory.PreviousFileResourceId),
                                                    subResource => new InMemoryResourceFile(file, subResource.ContentProperties?.Id),
                                                    removed => new InMemoryResourceFile(file, removed.PreviousFileResourceId));
        }

        private void ThrowIfInvalidChildType(IResourceWithStoredFile resource, Blob file)
        {
            if (!GetTypeInfo(resource).CanBeParentOf(file.GetType()))
            {
                // Thrown before the descriptor is touched, so a rejected blob leaves the resource
                // unchanged.
                throw new UnsupportedChildBlobTypeException(resource.GetType(), file.GetType());
            }
        }

        private ResourceTypeInfo GetTypeInfo(IResource resource) => resourceTypeInfoManager.GetTypeInfo(resource.GetType());

        public void ClearFile(IResourceWithStoredFile resource)
        {
            // In-memory with no previous id gives a fresh sub-resource descriptor, and with a
            // previous id gives a removed marker for that id. A sub-resource with content becomes
            // removed, while one without content is returned unchanged. An already removed
            // descriptor stays as it is.
            resource.StoredFileDescriptor = resource.StoredFileDescriptor.Match<IResourceStoredFileDescriptor>(
                inMemory =>
                {
                    if (! inMemory.PreviousFileResourceId.HasValue)
                    {
                        return new SubResourceFile(resource, insecureResourceService);
                    }
                    else
                    {
                        return new RemovedStoredFile(inMemory.PreviousFileResourceId.Value);
                    }
                },
                subResource => subResource.ContentProperties == null
                                  ? subResource
                                  : new RemovedStoredFile(subResource.ContentProperties.Id),
                removed => removed);
        }
    }
}
