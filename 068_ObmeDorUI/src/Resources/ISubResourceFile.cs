/*
 * Stored file descriptor for a sub-resource, with a flag for when the sub-resource is ambiguous.
 */
namespace ObmeDor.UI.Resources
{
    public interface ISubResourceFile: IResourceStoredFileDescriptor
    {
        bool AmbiguousSubResource { get; }
    }
}
