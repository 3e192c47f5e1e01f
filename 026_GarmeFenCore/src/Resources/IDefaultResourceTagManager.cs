/*
 * Renames or deletes a tag on a resource; each call returns a bool.
 */
namespace GarmeFen.Core.Resources
{
    public interface IDefaultResourceTagManager
    {
        bool RenameTag(Resource resource, string oldName, string newName);
        bool DeleteTag(Resource resource, string tagName);
    }
}
