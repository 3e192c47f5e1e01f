using GarmeFen.Core.Persistence.SearchFilters;

namespace GarmeFen.Core.Resources;

/// <summary>
/// Looks the folder up by name among the parent's child folders and creates it through
/// <see cref="IFolderCreator"/> only when there is none.
/// </summary>
public class FolderInitializer(IUserResourceService resourceService, IFolderCreator folderCreator) : IFolderInitializer
{
    public Folder EnsureFolderExists(string folderName, Resource folderParent)
        => resourceService.SearchChildResourcesOfType<Folder>(folderParent.Id, new ResourceNameFilter(folderName)).FirstOrDefault()
           ?? folderCreator.Create(folderName, folderParent);
}
