using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// The portal's own users an organization's model roles and owners can be chosen from
    /// (PelvazoUsersSecurityProvider, ModelOwnerSearchController); written from its callers: the users
    /// of the organization's members, as the organization lists them.
    /// </summary>
    [SingleInstance]
    public class PelvazoUsersProvider
    {
        public IEnumerable<User> AvailableUsers(Organization organization) => organization.AllUsers;
    }
}
