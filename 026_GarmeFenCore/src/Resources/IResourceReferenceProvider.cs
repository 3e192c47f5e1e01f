/*
 * Lists a resource's references as read-only lists, either all or only required ones, and its
 * persisted references as a sequence, optionally recursive.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IResourceReferenceProvider
	{
		IReadOnlyList<IResourceReference> GetResourceReferences(Resource resource);
		IReadOnlyList<IResourceReference> GetRequiredResourceReferences(Resource resource);
		IEnumerable<IResourceReference> GetPersistedReferences(Resource resource, bool recursive);
	}
}
