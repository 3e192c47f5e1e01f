/*
 * Resource that also carries a stored file, whose descriptor can be both read and replaced.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    public interface IResourceWithStoredFile: IHasStoredFile, IResource, IPersistedObject
    {
		IResourceStoredFileDescriptor StoredFileDescriptor { get; set; }
    }
}
