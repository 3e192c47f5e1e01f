/*
 * Four predicates over ResourceProperties: access, visibility, hiding descendants, and being in a
 * browsable folder.
 */
namespace GarmeFen.Core.Resources
{
	public interface IResourceVisibilityFilters
	{
		bool CanAccess(ResourceProperties properties);
		bool IsVisible(ResourceProperties properties);
		bool ShouldHideDescendants(ResourceProperties properties);
		bool IsInBrowsableFolder(ResourceProperties properties);
	}
}
