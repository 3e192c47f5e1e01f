/*
 * Contract for choosing the organization that governs security for a resource.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
	public interface IResourceSecurityContextOrganizationProvider
	{
		IOrganization ContextOrganizationForResource(ResourceProperties resourceProperties);
	}
}
