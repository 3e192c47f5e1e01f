/*
 * Picks a user's email address for an organization: the address in the user's existing profile
 * options for that organization, else the principal's own email.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The address the user set in its profile's options for the organization, else the principal's own address.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IEmailAddressService) })]
    public class ProfileEmailAddressService : IEmailAddressService
    {
        private readonly ISecurityPrincipalProfileCache _profiles;

        public ProfileEmailAddressService(ISecurityPrincipalProfileCache profiles)
        {
            _profiles = profiles;
        }

        public string UserEmailAddress(Organization organization, SecurityPrincipal user)
        {
            // Without an organization, or for a principal that can't have a profile, no profile is
            // fetched, so the principal's email is used.
            var profile = organization != null && user.CanHaveProfile ? _profiles.GetExistingProfile(user) : null;
            var address = profile?.GetOptions(organization.TypedId).EmailAddress;
            // An empty option address counts as unset and falls back too.
            return string.IsNullOrEmpty(address) ? user.Email : address;
        }

        public string UserEmailAddress(SecurityPrincipal user) => UserEmailAddress(Organization.Current, user);
    }
}
