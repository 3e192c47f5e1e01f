/*
 * Makes the policy and role queries of PolicyHelper.Static injectable: each method forwards its
 * arguments unchanged to the matching static member and returns that result, adding no logic of
 * its own.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Autofac resolves IPolicyMappingHelper to one shared instance, which suffices because the
    /// class has no fields, so any state sits behind PolicyHelper.Static.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPolicyMappingHelper) })]
    public class PolicyMappingHelper : IPolicyMappingHelper
    {
        public bool IsUserMappedInGlobalOrOrgPolicy(SecurityPrincipal securityPrincipal, IOrganization org) => PolicyHelper.Static.IsUserMappedInGlobalOrOrgPolicy(securityPrincipal, org);
        public bool IsUserMappedInGlobalOrAnyOrgPolicy(SecurityPrincipal securityPrincipal) => PolicyHelper.Static.IsUserMappedInGlobalOrAnyOrgPolicy(securityPrincipal);
        public string ListGlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization) => PolicyHelper.Static.ListGlobalAndOrgRoles(securityPrincipal, organization);
        public IEnumerable<string> LocalizedGlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization) => PolicyHelper.Static.LocalizedGlobalAndOrgRoles(securityPrincipal, organization);
        public IEnumerable<Role> GlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization) => PolicyHelper.Static.GlobalAndOrgRoles(securityPrincipal, organization);
        public IEnumerable<Role> GetAssignedRoles(SecurityPrincipal securityPrincipal, Policy policy) => PolicyHelper.Static.GetAssignedRoles(securityPrincipal, policy);
    }
}
