/*
 * Renames or deletes a tag beneath a root given by id; rename also accepts the root as a Resource.
 */
namespace GarmeFen.Core.Resources
{
	public interface ITagsModifier
	{
		void RenameTag(string oldTagName, string newTagName, System.Guid renameRoot);
		void RenameTag(string oldTagName, string newTagName, Resource renameRoot);
		void DeleteTag(string tag, System.Guid deletionRoot);
	}
}
