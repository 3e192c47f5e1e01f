/*
 * Gets a Folder by name under a parent resource, ensuring it exists.
 */
namespace GarmeFen.Core.Resources
{
    public interface IFolderInitializer
    {
        Folder EnsureFolderExists(string folderName, Resource folderParent);
    }
}
