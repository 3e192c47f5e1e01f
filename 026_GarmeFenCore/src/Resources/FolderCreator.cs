/*
 * Creates and saves a folder under a parent after checking that the current user may manage that
 * parent. A null or empty name falls back to a default localized name.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources;

public class FolderCreator(
    IResourceRepository resourceRepository,
    ISecurityService securityService,
    IUserProvider userProvider
    ) : IFolderCreator
{
    public Folder Create(string name, Resource parent)
    {
        securityService.EnsureCanManageResource(parent, userProvider.User);
        
        var folder = new Folder { Parent = parent, Name = GetFolderName(name) };
        // The rename runs before the repository create, so the folder is stored with its
        // post-conflict name.
        new SafeResourceRenamer(new CopyOfNameConflictFormatter()).RenameOnConflict(folder);

        resourceRepository.Create(folder);

        return folder;
    }

    private static LocalizableString GetFolderName(string? name)
        => new(name.IsNullOrEmpty() ? CoreResourceText.NewResourceName : name);
}
