/*
 * When a user is available, an organization is set, the policy maps that user to it, and the
 * principal allows a profile, the user's profile is given a personal folder for that organization
 * and saved if that call returns true.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Pages.Diagnostics
{
    public class OrganizationProfileChecker : IOrganizationProfileChecker
    {
        private readonly IUserProvider userProvider;
        private readonly IOrganizationSource organizationSource;

        public OrganizationProfileChecker(IUserProvider user, IOrganizationSource organizationSource)
        {
            this.userProvider = user;
            this.organizationSource = organizationSource;
        }

        public void EnsureOrganizationProfile()
        {
            if (IsUserInOrganization)
            {
                // The cast throws InvalidCastException if the user object is not a
                // SecurityPrincipal.
                SecurityPrincipal principal = (SecurityPrincipal)userProvider.User;

                if (principal.CanHaveProfile)
                    ActivateOrganizationProfile();
            }
        }

        private bool IsUserInOrganization
        {
            get
            {
                // These early returns ensure the policy helper never receives an unavailable user
                // or a null organization.
                if (!userProvider.UserAvailable)
                    return false;

                if (organizationSource.Organization is null)
                    return false;

                return PolicyHelper.Static.IsUserMappedInOrgPolicy((SecurityPrincipal)userProvider.User, organizationSource.Organization);
            }
        }

        private void ActivateOrganizationProfile()
        {
            SecurityPrincipal principal = (SecurityPrincipal)userProvider.User;

            // Save runs only when EnsurePersonalFolder returns true; on false the profile is left
            // unsaved.
            if (principal.Profile.EnsurePersonalFolder(organizationSource.Organization))
                ((SecurityPrincipal)userProvider.User).Profile.Save();
        }
    }
}
