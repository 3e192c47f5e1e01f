/*
 * Builds and sends templated invitation emails to ordinary users, owners and partners. Each public
 * method fills a JObject of template values and wraps it, with the configured sender address, the
 * recipient's email and a template code, in a TemplateBasedEmailInfo. It then passes that to the
 * email distributor. A false result is logged with the recipient's address instead of being
 * thrown, so callers never see a send failure. Every login link comes from JoinUrl, which mints a
 * fresh invitation token on each call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Newtonsoft.Json.Linq;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Helpers.Email
{
    /// <summary>
    /// Autofac creates a new instance for each dependency that requests this sender.
    /// </summary>
    [InstancePerDependency]
    public class InviteUserEmailSender : IInviteUserEmailSender
    {
        private readonly ExternalUrl                    _externalUrl;
        private readonly IAbsoluteUrlResolver           _urlResolver;
        private readonly PublicationRuleFromAddress     _fromAddress;
        private readonly IEmailDistributor              _emailDistributor;
        private readonly ILogger                        _logger;
        private readonly IEncryptedUserInvitationSerializer _userInvitationSerializer;
        private readonly TenantAlias                    _tenantAlias;
        private readonly IUserProvider                  _currentUser;

        public InviteUserEmailSender(
            ExternalUrl externalUrl,
            IAbsoluteUrlResolver urlResolver,
            PublicationRuleFromAddress fromAddress,
            IEmailDistributor emailDistributor,
            ILogger logger,
            IEncryptedUserInvitationSerializer userInvitationSerializer,
            TenantAlias tenantAlias,
            IUserProvider currentUser)
        {
            _externalUrl = externalUrl;
            _urlResolver = urlResolver;
            _fromAddress = fromAddress;
            _emailDistributor = emailDistributor;
            _logger = logger;
            _userInvitationSerializer = userInvitationSerializer;
            _tenantAlias = tenantAlias;
            _currentUser = currentUser;
        }

        public async Task InviteUser(User user)
        {
            // The inviter name is filled only when a current user is available and is not
            // internal; otherwise the template receives an empty string.
            var templateData = new JObject
            {
                { "loginUrl", JoinUrl(user) },
                { "applicationDomain", ApplicationDomain },
                { "applicationUrl", _externalUrl.ToString() },
                { "applicationDesignUrl", _urlResolver.RouteUrl("Design") },
                { "inviter", _currentUser.UserAvailable && !_currentUser.User.IsInternalUser ? _currentUser.User.FullName : string.Empty }
            };

            var emailInfo = new TemplateBasedEmailInfo(_fromAddress, user.Email, "InviteEmail", templateData);
            // CancellationToken.None means the send cannot be cancelled by the caller.
            var result    = await _emailDistributor.DistributeSafe(emailInfo, System.Threading.CancellationToken.None).ConfigureAwait(false);

            // A failed send is only logged, and the method still completes normally.
            if (result == false)
            {
                _logger.ForContext("Email", user.Email)
                       .Error("Failed to send invite user email [{templateCode}]", emailInfo.TemplateCode);
            }
        }

        public async Task InviteOwner(User user, string redirectPath, string ccAddress, string templateCode, JObject templateData = null)
        {
            // Copying the caller's object keeps the keys added below out of it. The supplied data
            // must not already contain loginUrl, applicationDomain, applicationUrl or
            // applicationDesignUrl, because JObject.Add throws on a duplicate property name.
            var data = templateData == null ? new JObject() : new JObject(templateData);
            data.Add("loginUrl", JoinUrl(user, redirectPath));
            data.Add("applicationDomain", ApplicationDomain);
            data.Add("applicationUrl", _externalUrl.ToString());
            data.Add("applicationDesignUrl", _urlResolver.RouteUrl("Design"));

            var emailInfo = new TemplateBasedEmailInfo(_fromAddress, user.Email, templateCode, data);
            // A CC recipient is added only when ccAddress passes the non-empty, non-whitespace
            // check; null or blank values send to the invitee alone.
            if (ccAddress.IsNotEmptyOrWhiteSpace())
            {
                emailInfo.AddCc(ccAddress);
            }

            var result = await _emailDistributor.DistributeSafe(emailInfo, System.Threading.CancellationToken.None).ConfigureAwait(false);

            if (result == false)
            {
                _logger.ForContext("Email", user.Email).Error(
                    "Failed to send owner invitation email [{templateCode}]",
                    templateCode);
            }
        }

        /// <summary>
        /// Yields just the host of the external URL, dropping scheme, port and path. If the URL
        /// does not parse as absolute, the template gets an empty domain.
        /// </summary>
        private string ApplicationDomain
        {
            get
            {
                if (Uri.TryCreate(_externalUrl, UriKind.Absolute, out var uri))
                {
                    return uri.Host;
                }

                return string.Empty;
            }
        }

        public async Task InvitePartner(User user)
        {
            // Partner invitations carry the tenant alias instead of the domain, design URL and
            // inviter used by the other templates.
            var templateData = new JObject
            {
                { "loginUrl", JoinUrl(user) },
                { "applicationUrl", _externalUrl.ToString() },
                { "tenantName", _tenantAlias.ToString() }
            };

            var emailInfo = new TemplateBasedEmailInfo(_fromAddress, user.Email, "PartnerInvite", templateData);
            var result    = await _emailDistributor.DistributeSafe(emailInfo, System.Threading.CancellationToken.None).ConfigureAwait(false);

            if (result == false)
            {
                _logger.ForContext("Email", user.Email).Error("Failed to send partner invitation email");
            }
        }

        private string GenerateInviteToken(User user)
        {
            // An InvitedUserId contributes its inner Guid. Any other id falls back to an explicit
            // Guid conversion of user.Id.
            var invitation = new UserInvitation
            {
                Id = (user.Id as InvitedUserId)?.Id ?? (Guid)user.Id
            };

            // Tokens are issued with a lifetime of 1000 days.
            return _userInvitationSerializer.CreateToken(invitation, TimeSpan.FromDays(1000));
        }

        /// <summary>
        /// Routes to the Join action of the User controller with the token and redirectPath.
        /// InviteUser and InvitePartner pass no redirectPath, so it stays null.
        /// </summary>
        private string JoinUrl(User user, [CanBeNull] string redirectPath = null)
        {
            return _urlResolver.Action("Join", "User", new Dictionary<string, object>
            {
                { "token", GenerateInviteToken(user) },
                { "redirectPath", redirectPath }
            });
        }
    }
}
