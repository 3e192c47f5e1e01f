/*
 * Finds an organization's special folder by SpecialFolderId; the GetOrCreate variant adds
 * creation.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    public interface ISpecialFolderProvider
    {
        Folder GetOrCreateSpecialFolder(Organization organization, SpecialFolderId folderId);
        Folder GetSpecialFolder(Organization organization, SpecialFolderId folderId);
    }
}
