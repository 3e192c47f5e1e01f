/*
 * Pairs a stored file's Blob content with the ResourceProperties that describe it.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.Resources
{
    public interface IResourceStoredFileDescriptor
    {
        Blob Content { get; }
        ResourceProperties ContentProperties { get; }
    }
}
