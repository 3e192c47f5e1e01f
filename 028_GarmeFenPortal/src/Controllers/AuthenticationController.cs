/*
 * Handles three security-configuration requests: changing the authentication configuration as an
 * administrator, resetting it with a token, and granting administrator rights with a token.
 * Changes and resets both discard the current session. The session is therefore required by the
 * attribute on the class and is injected as an optional dependency. The permission needed to
 * change configuration depends on whether the portal runs in the cloud. Admin access first ensures
 * a signed-in external user, and otherwise sends the browser to login with a way back.
 */
using System.Net;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Authentication;
using GarmeFen.Portal.Models;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers;
[SessionState(System.Web.SessionState.SessionStateBehavior.Required)]
public class AuthenticationController : Controller
{
    private readonly ISecurityService _securityService;
    private readonly IRecoverableAuthenticationConfigurationManager _authenticationConfigurationManager;
    private readonly IEncryptedAdminAccessTokenSerializer _adminAccessTokenSerializer;
    private readonly ITenantAdminInitializer _tenantAdminInitializer;
    private readonly IUserProvider _user;
    private readonly IRequest _request;
    private readonly IIsInCloudSetting _isInCloudSetting;
    /// <summary>
    /// Optional: when no session is supplied, the Abandon calls below are skipped through the
    /// null-conditional operator.
    /// </summary>
    private readonly HttpSessionStateBase? _session;

    public AuthenticationController(ISecurityService securityService,
        IRecoverableAuthenticationConfigurationManager authenticationConfigurationManager,
        IEncryptedAdminAccessTokenSerializer adminAccessTokenSerializer,
        ITenantAdminInitializer tenantAdminInitializer,
        IUserProvider user,
        IRequest request,
        IIsInCloudSetting isInCloudSetting,
        HttpSessionStateBase? session = null)
    {
        _securityService = securityService;
        _authenticationConfigurationManager = authenticationConfigurationManager;
        _adminAccessTokenSerializer = adminAccessTokenSerializer;
        _tenantAdminInitializer = tenantAdminInitializer;
        _user = user;
        _request = request;
        _isInCloudSetting = isInCloudSetting;
        _session = session;
    }

    public async Task<JsonNetResult<string>> ConfigureAsAdmin(SecurityConfigurationViewModel securityConfiguration)
    {
        // In the cloud the caller needs the global ManageSecurity permission; on premises the
        // tenant-level ConfigureSecurity permission is enough.
        var canConfigureSecurity = _isInCloudSetting.Value
            ? _securityService.CanPerform(GlobalPermissionAction.ManageSecurity, _user.User)
            : _securityService.CanPerform(TenantPermissionAction.ConfigureSecurity, _user.User);
        if (!canConfigureSecurity)
        {
            // A denied caller gets a 403, and the exception carries a fixed reason string under
            // "Reason" in its Data dictionary.
            throw new HttpException((int)HttpStatusCode.Forbidden, SettingsText.Message_InsufficientPermissionToManageGlobalSecurity)
            {
                Data = { { "Reason", "Insufficient permission to manage global security" } }
            };
        }

        var result = await _authenticationConfigurationManager.ChangeConfiguration(securityConfiguration).ConfigureAwait(false);

        // Abandoning after the change ends the current session, so later requests start a new one.
        _session?.Abandon();

        return JsonNetResult.Create(result.NotifiedEmailAddress);
    }

    [HttpGet, PelvazoRoute(AllowAnonymous = true)]
    public RedirectResult ResetConfiguration(string token)
    {
        _authenticationConfigurationManager.ResetConfiguration(token);

        _session?.Abandon();

        return RedirectToMainPage();
    }

    [HttpGet, PelvazoRoute(NewUserSetup = true)]
    public ActionResult AdminAccess(string token)
    {
        // Anonymous callers and internal users are sent to login, with returnUrl set to this
        // request's raw URL so they come back here after signing in.
        if (!_user.UserAvailable || _user.User.IsInternalUser)
        {
            return RedirectToAction("Login", "User", new { returnUrl = _request.RawUrl });
        }

        _adminAccessTokenSerializer.ReadToken(token);
        // The current user is added as an administrator only after the token has been read.
        _tenantAdminInitializer.AddUserAsAdmin(_user.User, false);

        return RedirectToMainPage();
    }

    private RedirectResult RedirectToMainPage() => Redirect("~/");
}
