/*
 * Marks a type that exposes a stored file descriptor.
 */
namespace ObmeDor.UI.Resources;

public interface IHasStoredFile
{
    IResourceStoredFileDescriptor StoredFileDescriptor { get; }
}
