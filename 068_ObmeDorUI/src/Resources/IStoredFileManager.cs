/*
 * Reads, replaces and clears the Blob stored for a resource that implements
 * IResourceWithStoredFile.
 */
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.Resources
{
    public interface IStoredFileManager
    {
        Blob GetFile(IResourceWithStoredFile resource);
        void SetFile(IResourceWithStoredFile resource, Blob file);
        void ClearFile(IResourceWithStoredFile resource);
    }
}
