/*
 * Answers whether a resource uses conflicted resources, or whether stored resource properties are
 * conflicted or have conflicted descendants.
 */
namespace GarmeFen.Core.Resources.Conflicts;

public interface IConflictResourceService
{
	bool UsesConflictedResources(Resource resource);

	bool IsConflictedResource(ResourceProperties resourceProperties);

	bool HasConflictedDescendants(ResourceProperties resourceProperties);
}
