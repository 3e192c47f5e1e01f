using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The roles as the persistence manager stores them: global roles (no organization) and each organization's own.
    /// The viewer and API-user roles are known by their built-in flags, the consumer role (which has none) by its
    /// default name, as the roles management reads the default viewer.
    /// </summary>
    [SingleInstance(As = [typeof(IRoles)])]
    public class Roles : IRoles
    {
        private readonly IPersistenceManager _persistence;

        public Roles(IPersistenceManager persistence)
        {
            _persistence = persistence;
        }

        public IEnumerable<Role> Global => _persistence.GetRoles(null);

        public IEnumerable<Role> Organization(OrganizationId organizationId) => _persistence.GetRoles(organizationId.Value);

        /// <summary>
        /// A global role is offered in every organization, so an organization's policy offers both.
        /// </summary>
        public IEnumerable<Role> Available(Policy policy) =>
            policy.Organization.Id == Guid.Empty
                ? Global
                : Global.Concat(Organization(new OrganizationId(policy.Organization.Id)));

        public Role GetForWrite(Guid id) => _persistence.GetRole(id);

        public Role GetForRead(Guid id) => _persistence.GetRole(id);

        public Maybe<Role> ViewerRole(OrganizationId organizationId) =>
            Organization(organizationId).FirstOrNone(r => r.IsBuiltInViewerRole);

        public Maybe<Role> ConsumerRole(OrganizationId organizationId) =>
            Organization(organizationId).FirstOrNone(r =>
                r.Name?.DefaultCultureValue == DefaultRoles.ConsumerRoleName.DefaultCultureValue);

        public Maybe<Role> ApiUserRole(OrganizationId organizationTypedId) =>
            Organization(organizationTypedId).FirstOrNone(r => r.IsBuiltInApiUserRole);

        public void Create(Role role) => _persistence.CreateRole(role);

        public void Save(Role role) => _persistence.SaveRole(role);

        public void Delete(Role role) => _persistence.DeleteRole(role);
    }
}
