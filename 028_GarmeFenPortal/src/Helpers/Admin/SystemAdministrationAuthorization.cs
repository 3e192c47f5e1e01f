/*
 * Decides whether the current request may perform system administration. Access is granted when
 * any one of several checks passes, tried in order. AuthorizeCurrentUser stores the current token
 * in a cookie, so later requests from the same browser pass the cookie check until the token
 * expires.
 */
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Helpers.Admin
{
    public class SystemAdministrationAuthorization : ISystemAdministrationAuthorization
    {
        private readonly IDatabaseConfigurationStore databaseConfigurationStore;
        private readonly IAdministrationTokenStore tokenStore;
        private readonly IAdministrationTokenService tokenService;
        private readonly IUserProvider user;
        private readonly ISecurityService security;
        private readonly IRequest request;
        private readonly IIsInCloudSetting isInCloudSetting;

        public const string AdminTokenHeaderName = "Pelvazo_AdminToken";

        public SystemAdministrationAuthorization(
            IDatabaseConfigurationStore databaseConfigurationStore,
            IAdministrationTokenStore tokenStore,
            IAdministrationTokenService tokenService,
            IUserProvider user,
            ISecurityService security,
            IRequest request,
            IIsInCloudSetting isInCloudSetting)
        {
            this.databaseConfigurationStore = databaseConfigurationStore;
            this.tokenStore = tokenStore;
            this.tokenService = tokenService;
            this.user = user;
            this.security = security;
            this.request = request;
            this.isInCloudSetting = isInCloudSetting;
        }

        /// <summary>
        /// Every request is authorized while no database is configured. After that, a request
        /// qualifies if it is local outside the cloud, carries a valid token in the header or
        /// cookie, or comes from a user with ConfigureSiteSettings permission.
        /// </summary>
        public bool IsAuthorized =>
            databaseConfigurationStore.DatabaseConfiguration == null
            || IsLocalhostBypass()
            || HeaderHasAdminToken()
            || CookieHasAdminToken()
            || user.User.Maybe().Any(u => security.CanPerform(GlobalPermissionAction.ConfigureSiteSettings, u));

        private bool IsLocalhostBypass()
        {
            // Local requests skip the token check only when not running in the cloud.
            return isInCloudSetting.Value == false && request.IsLocal;
        }

        private bool HeaderHasAdminToken()
        {
            var headerValue = request.Headers.Get(AdminTokenHeaderName);
            return headerValue != null && tokenService.IsValid(headerValue);
        }

        private bool CookieHasAdminToken()
        {
            // A missing or undecryptable cookie gives null, which IsValid rejects.
            return tokenService.IsValid(tokenStore.Get());
        }

        public void AuthorizeCurrentUser()
        {
            // Reuses a still-valid token or issues a new one, then writes it encrypted into the
            // response cookie.
            tokenStore.Set(tokenService.IssueNewToken());
        }
    }
}
