/*
 * Picks a resource's security organization: system resources use the static provider's
 * organization, and all others use their policy's organization.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
	public class ResourceSecurityContextOrganizationProvider : IResourceSecurityContextOrganizationProvider
	{
		private IStaticOrganizationProvider _organizationProvider;

		public ResourceSecurityContextOrganizationProvider(IStaticOrganizationProvider organizationProvider)
		{
			_organizationProvider = organizationProvider;
		}

		public IOrganization ContextOrganizationForResource(ResourceProperties resourceProperties)
		{
			// For a non-system resource, Policy and its Organization must both hold values, since
			// both are read through Value.
			return resourceProperties.SystemResource ? _organizationProvider.Organization : resourceProperties.Policy.Value.Organization.Value;
		}
	}
}
