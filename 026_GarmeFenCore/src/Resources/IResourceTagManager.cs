/*
 * Tag rename and delete per resource; the untyped form returns void, while the contravariant
 * generic form returns a bool per call.
 */
namespace GarmeFen.Core.Resources
{
	public interface IResourceTagManager
	{
		void RenameTag(Resource resource, string oldName, string newName);
		void DeleteTag(Resource resource, string tagName);
	}

	public interface IResourceTagManager<in T> where T : Resource
	{
		bool RenameTag(T resource, string oldName, string newName);
		bool DeleteTag(T resource, string tagName);
	}
}
