/*
 * Maps a resource's ResourceProperties to its Organization or to only an OrganizationId.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	public interface IResourceOrganizationResolver
	{
		Organization Organization(ResourceProperties resourceProperties);
		OrganizationId OrganizationId(ResourceProperties resourceProperties);
	}
}
