/*
 * Contract answering ancestry queries from a resource's ResourceProperties: the direct parent, the
 * whole ancestor sequence, and path strings for the parent or for the resource itself, each in
 * plain and localized form.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IResourceAncestryService
	{
		ResourceProperties ParentProperties(ResourceProperties resourceProperties);
		IEnumerable<ResourceProperties> AncestryProperties(ResourceProperties resourceProperties);
		string ParentPath(ResourceProperties resourceProperties);
		string ResourcePath(ResourceProperties resourceProperties);
		string LocalizedParentPath(ResourceProperties resourceProperties);
		string LocalizedResourcePath(ResourceProperties resourceProperties);
	}
}
