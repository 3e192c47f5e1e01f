/*
 * Creates or reuses invited users and sends them invitation emails. The routes are org-level,
 * global-policy, owner and partner invitations, plus accepting an invitation from its token. Owner
 * and partner invitations need exactly one organization and fail otherwise. Partner invitations
 * also need the partner access switch and a domain listed in the license. User records come from
 * the invited-user manager first, and only then is an email sent, so a failed send leaves the user
 * record in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Helpers.Email;
using Pelvazo.Collections;
using Newtonsoft.Json.Linq;

namespace GarmeFen.Portal.Helpers
{
    public class UserInvitationEmailService : IUserInvitationEmailService
    {
        private readonly IInvitedUserManager _invitedUserManager;
        private readonly IEncryptedUserInvitationSerializer _userInvitationSerializer;
        private readonly IInviteUserEmailSender _inviteUserEmailSender;
        private readonly IEnumerable<IUserAcceptedInvitationHandler> _userAcceptedInvitationHandlers;
        private readonly ILicenseStore _licenseStore;
        private readonly IOrganizations _organizations;

        public UserInvitationEmailService(
            IInvitedUserManager invitedUserManager,
            IEncryptedUserInvitationSerializer userInvitationSerializer,
            IInviteUserEmailSender inviteUserEmailSender,
            IEnumerable<IUserAcceptedInvitationHandler> userAcceptedInvitationHandlers,
            ILicenseStore licenseStore,
            IOrganizations organizations)
        {
            _invitedUserManager = invitedUserManager;
            _userInvitationSerializer = userInvitationSerializer;
            _inviteUserEmailSender = inviteUserEmailSender;
            _userAcceptedInvitationHandlers = userAcceptedInvitationHandlers;
            _licenseStore = licenseStore;
            _organizations = organizations;
        }

        /// <summary>
        /// The returned user is whichever one the manager found or created, once the email send
        /// completes.
        /// </summary>
        public async Task<User> InviteUserForGlobalPolicy(string emailAddress, IEnumerable<Guid> roleIds, Policy policy)
        {
            var user = _invitedUserManager.GetOrCreateInvitedUserForGlobalPolicy(emailAddress, policy, roleIds);
            await _inviteUserEmailSender.InviteUser(user);

            return user;
        }
        
        public async Task<User> InviteUserForOrg(string emailAddress, IEnumerable<Guid> roleIds, IOrganization organization)
        {
            var user = _invitedUserManager.GetOrCreateInvitedUser(emailAddress, organization, roleIds);
            await _inviteUserEmailSender.InviteUser(user);

            return user;
        }
        
        /// <summary>
        /// The token is decoded first; its Id identifies the invitation both for the manager and
        /// for each accepted-invitation handler.
        /// </summary>
        public Task AcceptInvitation(User user, string invitationToken)
        {
            var invitation = _userInvitationSerializer.ReadToken(invitationToken);
            _invitedUserManager.AcceptInvitation(user, invitation.Id);

            // Every handler is started, and the returned task completes when all do; if any fails,
            // it is faulted.
            return Task.WhenAll(_userAcceptedInvitationHandlers.Select(h => h.Handle(user, invitation.Id)));
        }

        /// <summary>
        /// Unlike the user routes, this returns the sender's task directly and does not return the
        /// user.
        /// </summary>
        public Task InviteOwner(string emailAddress, string redirectPath = null, string ccAddress = null)
        {
            var user = _invitedUserManager.GetOrCreateInvitedUserAsAdmin(emailAddress, GetSingleOrganization());
            return _inviteUserEmailSender.InviteOwner(user, redirectPath, ccAddress);
        }

        public Task InviteOwnerWithTemplate(string emailAddress, string redirectPath, string ccAddress, string templateCode, JObject templateData)
        {
            var user = _invitedUserManager.GetOrCreateInvitedUserAsAdmin(emailAddress, GetSingleOrganization());
            return _inviteUserEmailSender.InviteOwner(user, redirectPath, ccAddress, templateCode, templateData);
        }

        /// <summary>
        /// The checks run in order: the feature switch, then a non-empty license domain list, then
        /// this domain in the list. Each failure throws InvalidOperationException before any user
        /// is created.
        /// </summary>
        public async Task<User> InvitePartner(string userName, string partnerEmailDomain)
        {
            if (!CoreSwitch.PartnerAccess.Enabled)
            {
                throw new InvalidOperationException("Partner access feature is not enabled.");
            }

            var partnerDomains = _licenseStore.GetLicense().PartnerEmailDomains.ToList();
            if (partnerDomains.None())
            {
                throw new InvalidOperationException("Can't invite partner: no partner email domain specified in license.");
            }

            // The domain is matched with the list's default equality, not normalized first.
            if (!partnerDomains.Contains(partnerEmailDomain))
            {
                throw new InvalidOperationException("Can't invite partner: partner email domain does not match license.");
            }
            // The email address is built as userName, "@" and the domain, with no validation of
            // userName.
            var user = _invitedUserManager.GetOrCreateInvitedUserAsPartner(userName + "@" + partnerEmailDomain, GetSingleOrganization());
            await _inviteUserEmailSender.InvitePartner(user).ConfigureAwait(false);

            return user;
        }

        /// <summary>
        /// A domain listed in the license becomes a partner only when partner access is on.
        /// Otherwise the same address is invited as an admin with the plain user invitation email,
        /// not the owner email.
        /// </summary>
        public async Task<User> InviteAdminOrPartner(string userName, string emailDomain)
        {
            var partnerDomains = _licenseStore.GetLicense().PartnerEmailDomains.ToList();
            if (CoreSwitch.PartnerAccess.Enabled && partnerDomains.Contains(emailDomain))
            { 
                var partnerUser = _invitedUserManager.GetOrCreateInvitedUserAsPartner(userName + "@" + emailDomain, GetSingleOrganization());
                await _inviteUserEmailSender.InvitePartner(partnerUser).ConfigureAwait(false);
                return partnerUser;
            }
            else
            {
                var adminUser = _invitedUserManager.GetOrCreateInvitedUserAsAdmin(userName + "@" + emailDomain, GetSingleOrganization());
                await _inviteUserEmailSender.InviteUser(adminUser).ConfigureAwait(false);
                return adminUser;
            }
        }

        /// <summary>
        /// The lookup on the organization list yields null when there is not exactly one
        /// organization, and this method then throws.
        /// </summary>
        private Organization GetSingleOrganization()
        {
            return _organizations.AllOrganizations.SingleOrDefaultIfMore()
                   ?? throw new InvalidOperationException("Inviting owners and partners is only allowed for single-organization instances");
        }
    }

    /// <summary>
    /// Carries only an invitation Id and is marked for runtime serialization.
    /// </summary>
    [Serializable]
    public class UserInvitation
    {
        public Guid Id { get; set; }
    }
}
