/*
 * Offers the users available to a model's organization as role members. Both methods get the
 * organization from the model resource; Search matches users by full name and ResolveUsers matches
 * by user id.
 */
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
using Pelvazo.Text;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// Registered as one shared instance under IPelvazoUsersSecurityProvider.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPelvazoUsersSecurityProvider) })]
    public class PelvazoUsersSecurityProvider : IPelvazoUsersSecurityProvider
    {
        private readonly PelvazoUsersProvider _pelvazoUsersProvider;
        private static readonly ProviderId ProviderId = new ProviderId("Pelvazo Users AA8F375B-EF3A-4778-B056-A0F0C9C89354");

        public PelvazoUsersSecurityProvider(PelvazoUsersProvider pelvazoUsersProvider)
        {
            _pelvazoUsersProvider = pelvazoUsersProvider;
        }

        public IEnumerable<RoleMemberSearchResult> Search(IModelResource modelResource, string query)
        {
            var organization = Organization.GetOrganization(modelResource.OrganizationId);

            // A user matches when the query appears anywhere in FullName, ignoring case, so an
            // empty query returns every available user. The user id becomes the result's
            // identifier and the third field is left empty.
            return _pelvazoUsersProvider.AvailableUsers(organization).Where(u => u.FullName.Contains(query, StringComparison.OrdinalIgnoreCase)).
                Select(u => new RoleMemberSearchResult(u.UserId, u.FullName, String.Empty));
        }

        public Maybe<IReadOnlyList<IMemberUserResolutionResult>> ResolveUsers(IModelResource modelResource, string name)
        {
            var organization = Organization.GetOrganization(modelResource.OrganizationId);

            // Unlike Search, this compares the user id with ==, so the match is case-sensitive. No
            // match gives an empty Maybe, and a match gives a one-element list.
            var maybeUser = _pelvazoUsersProvider.AvailableUsers(organization).FirstOrNone(u => u.UserId == name);

            return maybeUser.Select(
                user => new IMemberUserResolutionResult[]
                {
                    new SuccessfulMemberUserResolutionResult(user)
                }.ToReadOnlyList());
        }

        public ProviderId Id
        {
            get { return ProviderId; }
        }

        public string Name
        {
            get { return RoleText.PelvazoUsersProvider; }
        }
    }
}
