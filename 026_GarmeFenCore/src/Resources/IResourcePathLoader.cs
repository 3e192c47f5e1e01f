/*
 * Resolves an IResourcePath within an organization to an id, a readable Resource or its
 * properties; ResolvePath returns a nullable Guid, so it can yield null.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	public interface IResourcePathLoader
	{
		System.Guid? ResolvePath(IResourcePath identifier, IOrganization organization);
		Resource GetResourceForRead(IResourcePath identifier, IOrganization organization);
		ResourceProperties GetResourceProperties(IResourcePath identifier, IOrganization organization);
	}
}
