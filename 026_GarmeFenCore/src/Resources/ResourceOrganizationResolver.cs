using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// Finds the organization a resource belongs to through its policy (a policy records its organization).
	/// A resource with no policy, or under the global policy, has none: null.
	/// </summary>
	public class ResourceOrganizationResolver : IResourceOrganizationResolver
	{
		private readonly IPolicyAccess _policyAccess;
		private readonly IOrganizations _organizations;

		public ResourceOrganizationResolver(IPolicyAccess policyAccess, IOrganizations organizations)
		{
			_policyAccess = policyAccess;
			_organizations = organizations;
		}

		public Organization Organization(ResourceProperties resourceProperties)
		{
			var organizationId = OrganizationId(resourceProperties);
			return organizationId == null ? null : _organizations.GetOrganization(organizationId.Value);
		}

		public OrganizationId OrganizationId(ResourceProperties resourceProperties)
		{
			var policyId = resourceProperties?.Policy?.Id ?? Guid.Empty;
			if (policyId == Guid.Empty)
			{
				return null;
			}
			var organizationId = _policyAccess.GetPolicyForRead(policyId)?.Organization.Id ?? Guid.Empty;
			return organizationId == Guid.Empty ? null : new OrganizationId(organizationId);
		}
	}
}
