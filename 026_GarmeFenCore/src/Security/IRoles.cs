/*
 * Stores and looks up roles: global roles, the roles of an organization, and the roles available
 * to a policy. It also returns Maybe-wrapped viewer, consumer and API user roles for each
 * organization, reads a role by Guid for reading or writing, and creates, saves and deletes roles.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;

namespace GarmeFen.Core.Security
{
	public interface IRoles
	{
		IEnumerable<Role> Global { get; }

		IEnumerable<Role> Organization(OrganizationId organizationId);
		IEnumerable<Role> Available(Policy policy);

		Role GetForWrite(Guid id);

		Role GetForRead(Guid id);

		Maybe<Role> ViewerRole(OrganizationId organizationId);

		Maybe<Role> ConsumerRole(OrganizationId organizationId);

		Maybe<Role> ApiUserRole(OrganizationId organizationTypedId);

		void Create(Role role);
		void Save(Role role);
		void Delete(Role role);
	}
}
