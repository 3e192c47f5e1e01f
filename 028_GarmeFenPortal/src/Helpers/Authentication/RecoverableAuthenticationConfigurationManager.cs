/*
 * Wraps the plain configuration change with a way back. Before a new authentication setup is
 * applied, the current user is emailed a link that restores the previous configuration, and an
 * admin access link is built and returned to the caller. Both links carry tokens made by encrypted
 * serializers with a two-hour expiry. The restore link later comes back through
 * ResetConfiguration, which reads the old configuration from its token and applies it through the
 * same inner manager.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Portal.Models;
using Pelvazo.Web.Core.Api;
using Pelvazo.Text;
using GarmeFen.Core.Localization;
using Serilog;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Helpers.Authentication
{
    internal class RecoverableAuthenticationConfigurationManager : IRecoverableAuthenticationConfigurationManager
    {
        private IAuthenticationConfigurationManager _inner;
        private IEmailDistributor _email;
        private IEmailAddressService _emailAddressService;
        private PublicationRuleFromAddress _fromAddress;
        private IAbsoluteUrlResolver _urlResolver;
        private IEncryptedSecurityConfigurationSerializer _securityConfigurationSerializer;
        private IEncryptedAdminAccessTokenSerializer _adminAccessTokenSerializer;
        private SecurityProviderSettings _securityProviderSettings;
        private IBrandingParameters _brandingParameters;
        private ILogger _logger;
        private readonly IUserProvider _userProvider;
        /// <summary>
        /// Initialised from the constant below; because TokenExpiryHours is a compile-time
        /// constant, its later position does not matter. The same 2 is shown in the email text, so
        /// the wording matches the tokens' lifetime.
        /// </summary>
        private static readonly TimeSpan TokenExpiryTime = TimeSpan.FromHours(TokenExpiryHours);
        private const int TokenExpiryHours = 2;

        public RecoverableAuthenticationConfigurationManager(
            IAuthenticationConfigurationManager inner, 
            IEmailDistributor email,
            IEmailAddressService emailAddressService,
            PublicationRuleFromAddress fromAddress,
            IAbsoluteUrlResolver urlResolver,
            IEncryptedSecurityConfigurationSerializer securityConfigurationSerializer,
            IEncryptedAdminAccessTokenSerializer adminAccessTokenSerializer,
            SecurityProviderSettings securityProviderSettings,
            IBrandingParameters brandingParameters,
            ILogger logger, 
            IUserProvider userProvider)
        {
            _inner = inner;
            _email = email;
            _emailAddressService = emailAddressService;
            _fromAddress = fromAddress;
            _urlResolver = urlResolver;
            _securityConfigurationSerializer = securityConfigurationSerializer;
            _adminAccessTokenSerializer = adminAccessTokenSerializer;
            _securityProviderSettings = securityProviderSettings;
            _brandingParameters = brandingParameters;
            _logger = logger;
            _userProvider = userProvider;
        }

        public async Task<AuthConfigChangeResult> ChangeConfiguration(SecurityConfigurationViewModel securityConfiguration)
        {
            // The address and URL are gathered first so they can be returned even when no email is
            // sent.
            var userEmailAddress = UserEmailAddressSafe();
            var adminAccessUrl = GenerateAdminAccessUrl();
            // The reset token captures the configuration from the current provider settings,
            // before the change below is applied; applying first would put the new configuration
            // into the restore link. If sending throws, the exception propagates and the new
            // configuration is never applied.
            await SendConfirmationEmail(SecurityConfigurationViewModel.FromServerModel(_securityProviderSettings), 
                userEmailAddress, adminAccessUrl, CancellationToken.None).ConfigureAwait(false);
            _inner.ChangeConfiguration(SecurityConfigurationViewModel.ToServerModel(securityConfiguration));
            // NotifiedEmailAddress is whatever the lookup returned, null when there was no user or
            // the lookup failed, whether or not an email went out.
            return new AuthConfigChangeResult
            {
                NotifiedEmailAddress = userEmailAddress,
                AdminAccessUrl = adminAccessUrl
            };
        }

        private string UserEmailAddressSafe()
        {
            // The null-conditional covers a missing user provider as well as a missing user.
            var user = _userProvider?.User;
            if (user == null)
            {
                return null; // The important part is sending the email to the admin, and if this is not possible for any reason, then continue to the normal flow meanwhile.
            }

            try
            {
                return _emailAddressService.UserEmailAddress(user);
            }
            catch (Exception e)
            {
                // A failed lookup is only logged as a warning, so the configuration change still
                // goes ahead without the email.
                _logger.Warning(e, "Failed to obtain user email for {User}", user.FullName);
                return null;
            }
        }

        public void ResetConfiguration(string token)
        {
            // The token is the one placed in the confirmation email; when the serializer returns
            // null, the current configuration is left as it is.
            var securityConfiguration = _securityConfigurationSerializer.ReadToken(token);
            if (securityConfiguration == null)
            {
                _logger.Warning("Security configuration reset token could not be read; configuration left unchanged");
                return;
            }
            // Applied through the inner manager, so the same validation and change broadcast run
            // as for a normal change.
            _inner.ChangeConfiguration(SecurityConfigurationViewModel.ToServerModel(securityConfiguration));
        }

        private async Task SendConfirmationEmail(SecurityConfigurationViewModel currentConfiguration, string emailAddress, string adminAccessUrl, CancellationToken cancellationToken)
        {
            // When the address fails this check, no reset token is created and no email is sent,
            // but the caller still applies the change.
            if (emailAddress.IsNotEmpty())
            {
                // The token holds the whole pre-change configuration and expires after
                // TokenExpiryTime, the same two hours stated in the email body.
                var resetToken = _securityConfigurationSerializer.CreateToken(currentConfiguration, TokenExpiryTime);

                await _email.Distribute(new ContentBasedEmailInfo(
                    emailAddress,
                    SettingsText.AuthenticationConfigurationEmail_Title.ToString(),
                    SettingsText.AuthenticationConfigurationEmail_Body.FormatLocal(
                        _brandingParameters.ApplicationName,
                        adminAccessUrl,
                        _urlResolver.Action("ResetConfiguration", "Authentication",
                            new Dictionary<string, object>
                            {
                                {"token", resetToken}
                            }
                        ),
                        TokenExpiryHours
                    ),
                    _fromAddress),
                    cancellationToken).ConfigureAwait(false);
            }
        }

        private string GenerateAdminAccessUrl()
        {
            // Created with a null payload and the two-hour expiry; the token is embedded as the
            // token parameter of the AdminAccess action URL.
            var adminAccessToken = _adminAccessTokenSerializer.CreateToken(null, TokenExpiryTime);
            return _urlResolver.Action("AdminAccess", "Authentication",
                new Dictionary<string, object>
                {
                    { "token", adminAccessToken },
                }
            );
        }
    }

    [UsedInTypeScript]
    public class AuthConfigChangeResult
    {
        /// <summary>
        /// Nullable because the address lookup can yield null.
        /// </summary>
        public string? NotifiedEmailAddress { get; set; }
        public string AdminAccessUrl { get; set; }
    }
}
