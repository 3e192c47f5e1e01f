using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Security;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// The portal's own groups as role members (the groups half of UserAndGroupRoleMemberSupplier, beside
    /// PelvazoUsersSecurityProvider): searched among the current organization's groups, resolved to the users of the
    /// group in the model's organization. Registered as a single instance, so it holds no per-request state.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPelvazoGroupsProvider) })]
    public class PelvazoGroupsProvider : IPelvazoGroupsProvider
    {
        // Role members saved with this id are matched back to this provider by it.
        private static readonly ProviderId ProviderId = new ProviderId("Pelvazo Groups");

        public ProviderId Id => ProviderId;

        public string Name => RoleText.PelvazoGroupsProvider;

        public IEnumerable<RoleMemberSearchResult> Search(string query)
        {
            // As the users search: a case-insensitive substring of the group's name; the member name is the group's
            // user id, which ResolveUsers expects.
            return Organization.Current.AllGroups.Where(g => g.FullName.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(g => new RoleMemberSearchResult(g.UserId, g.FullName, String.Empty));
        }

        public Maybe<IReadOnlyList<IMemberUserResolutionResult>> ResolveUsers(IModelResource modelResource, string memberName)
        {
            var organization = Organization.GetOrganization(modelResource.OrganizationId);

            // A group no longer in the organization gives None, not an empty list.
            return organization.AllGroups.FirstOrNone(g => g.UserId == memberName).Select(
                group => User.GetAllUsers(group).Select(u => (IMemberUserResolutionResult)new SuccessfulMemberUserResolutionResult(u)).ToReadOnlyList());
        }
    }
}
