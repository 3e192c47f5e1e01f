/*
 * Runs sign-in and sign-out for the portal. Login, Challenge and WindowsChallenge start
 * authentication. DoChallenge sends the external round-trip back to ChallengeAccepted, and
 * ChallengeAccepted redirects to a return URL once the request carries an authenticated,
 * non-internal principal. Every caller-supplied return URL passes through ResolveReturnUrl and
 * IsLocalAndSafe, which accept it only if it points at the request host or the configured external
 * host; anything else falls back to the site root. Login and Logout both drop the server session
 * and its cookie before doing anything else.
 */
using System;
using System.Net;
using System.Security;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using System.Web.SessionState;
using System.Web.UI;
using DevExpress.Utils.Extensions;
using DevExpress.Web.Internal;
using Newtonsoft.Json;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Filters;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Authentication;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Portal.Models.Login;
using GarmeFen.Portal.Pages;
using GarmeFen.Portal.Pages.Diagnostics;
using GarmeFen.Portal.Scripts;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.Scripts;
using GarmeFen.Licensing;
using System.Linq;
using Microsoft.Owin.Security;
using IPrincipal = System.Security.Principal.IPrincipal;

namespace GarmeFen.Portal.Controllers;

[TypeScriptService]
[SessionState(SessionStateBehavior.Required)]
public class UserController : Controller
{
    private readonly IAuthenticationMechanism authentication;
    private readonly IUrlResolver urlResolver;
    private readonly IUserInvitationEmailService userInvitations;
    private readonly IUserProvider user;
    private readonly ILogger logger;
    private readonly IDiagnosticsChecker diagnosticsChecker;
    /// <summary>
    /// Maybe the session is absent; AbandonSession uses Do on it, so it does nothing when there is
    /// no session.
    /// </summary>
    private readonly Maybe<HttpSessionStateBase> session;
    private readonly ISessionIdCookieNameProvider sessionIdCookieNameProvider;
    private readonly IAuthenticationManager authenticationManager;
    private readonly ISecurityConfiguration securityConfiguration;
    private readonly IRequest request;
    private readonly IResponse response;
    private readonly IErrorController errorController;
    private readonly ILoginClientObjectScripts loginClientObjectScripts;
    private readonly IBrandingParameters brandingParameters;
    /// <summary>
    /// Parsed as an absolute URI wherever it is used; when it does not parse, Info reports an empty
    /// domain and only the request host counts in IsLocalAndSafe.
    /// </summary>
    private readonly ExternalUrl externalUrlSetting;
    private readonly IPolicyHelper policyHelper;
    private readonly IEmbeddedTextReader embeddedTextReader;
    private readonly IBranding branding;
    private readonly ILicensedFeaturesProvider licensedFeatures;

    public UserController(IAuthenticationMechanism authentication, IUrlResolver urlResolver,
        IUserInvitationEmailService userInvitations, IUserProvider user, ILogger logger,
        IDiagnosticsChecker diagnosticsChecker,
        Maybe<HttpSessionStateBase> session, ISessionIdCookieNameProvider sessionIdCookieNameProvider,
        IAuthenticationManager authenticationManager,
        ISecurityConfiguration securityConfiguration, IRequest request, IResponse response,
        IErrorController errorController,
        ILoginClientObjectScripts loginClientObjectScripts,
        IBrandingParameters brandingParameters,
        ExternalUrl externalUrlSetting,
        IPolicyHelper policyHelper,
        IEmbeddedTextReader embeddedTextReader,
        IBranding branding,
        ILicensedFeaturesProvider licensedFeatures)
    {
        this.authentication = authentication;
        this.urlResolver = urlResolver;
        this.userInvitations = userInvitations;
        this.user = user;
        this.logger = logger;
        this.diagnosticsChecker = diagnosticsChecker;
        this.session = session;
        this.sessionIdCookieNameProvider = sessionIdCookieNameProvider;
        this.authenticationManager = authenticationManager;
        this.securityConfiguration = securityConfiguration;
        this.request = request;
        this.response = response;
        this.errorController = errorController;
        this.loginClientObjectScripts = loginClientObjectScripts;
        this.brandingParameters = brandingParameters;
        this.externalUrlSetting = externalUrlSetting;
        this.policyHelper = policyHelper;
        this.embeddedTextReader = embeddedTextReader;
        this.branding = branding;
        this.licensedFeatures = licensedFeatures;
    }

    [HttpGet]
    [PelvazoRoute(AllowAnonymous = true, CanBeEmbedded = true)]
    [RequiresDiagnostics(DiagnosticsConfig.ConsumerView)]
    public ActionResult Login(string returnUrl, bool isPopup = false)
    {
        // The session is discarded before the login page renders, so the sign-in starts on a fresh
        // session and the view gets no leftover session state.
        AbandonSession();
        return LoginView(returnUrl, isPopup);
    }
        
    /// <summary>
    /// Builds the login page model. The scripts hash is taken from the same ordered list that
    /// ClientObjects serves, so the page's reference to the script bundle changes whenever the
    /// scripts change. The splash script depends on the session, the custom-logo flag and the
    /// customization license.
    /// </summary>
    private ViewResult LoginView(string returnUrl, bool isPopup) =>
        View(new LoginViewModel
        {
            BackgroundColor = branding.IsCustomLogo ? "#444444" : "#fab589",
            IsCustomLogo = branding.IsCustomLogo,
            ClientObjectsScriptsHash = loginClientObjectScripts.OrderedScripts.Hash(),
            ReturnUrl = ResolveReturnUrl(returnUrl),
            IsPopup = isPopup,
            AuthSupportsForm = authentication.SupportsLoginForm,
            SplashScript = new HtmlString(SplashHelpers.SplashJs(embeddedTextReader, session.OrNull(), 
                branding.IsCustomLogo, licensedFeatures.IsLicensed("GlobalPermissionAction.Customization"))),
            SplashCss = new HtmlString(SplashHelpers.SplashCss(embeddedTextReader)),
            SplashHtml = new HtmlString(SplashHelpers.SplashHtml(embeddedTextReader))
        }.ApplyAssign(v => ViewBag.PageTitle = string.Format(PageText.Login_Title, brandingParameters.ApplicationName)));

    [HttpGet]
    [Minify]
    [CacheForever("hash")]
    [PelvazoRoute(AllowAnonymous = true)]
    public ActionResult ClientObjects() => new CombinedScriptResult(loginClientObjectScripts.OrderedScripts);
        
    [PelvazoRoute(AllowAnonymous = true)]
    public ActionResult Authenticate(AuthenticationRequest authenticationRequest)
    {
        // The action returns 200 whenever Login returns without throwing.
        authentication.Login(authenticationRequest.Username, authenticationRequest.Password, authenticationRequest.IsPersistent);
        return new HttpStatusCodeResult(HttpStatusCode.OK);
    }

    [PelvazoRoute(EntryPath = true, CanBeEmbedded = true, MicrosoftAppAuth = true)]
    public ActionResult AuthenticateTeamsAppToken(string returnUrl)
    {
        // Answers 401 if the return URL fails the local-host check or there is no authenticated
        // non-internal user; otherwise it answers 200.
        if (!IsLocalAndSafe(returnUrl) || AuthenticatedUser is null)
        {
            return new HttpStatusCodeResult(401);
        }
        return new HttpStatusCodeResult(200);
    }

    [HttpGet]
    [PelvazoRoute(AllowAnonymous = true)]
    public ActionResult Challenge(string returnUrl, bool isPopup = false)
    {
        // Windows authentication goes through its own action. Every other protocol issues a
        // persistent challenge, and the 401 result lets the authentication middleware act on it.
        if (securityConfiguration.AuthenticationProtocol is AuthenticationProtocol.Windows)
        {
            return RedirectToAction(nameof(WindowsChallenge), new {returnUrl, isPopup});
        }

        DoChallenge(returnUrl, isPopup, true);
        return new HttpUnauthorizedResult();
    }
        
    [HttpGet]
    [PelvazoRoute(AllowAnonymous = true)]
    public ActionResult WindowsChallenge(string returnUrl, bool isPopup = false)
    {
        // A Windows user who is already authenticated skips the challenge and goes straight on to
        // the return URL.
        if (AuthenticatedUser is not null)
        {
            return ChallengeAccepted(returnUrl, isPopup);
        }

        DoChallenge(returnUrl, isPopup, false);
        // The challenge here is non-persistent, and the error page is returned alongside it.
        return errorController.Error(new WindowsAuthenticationRequiredException());
    }

    [HttpGet]
    [PelvazoRoute(AllowAnonymous = true)]
    public void ResetPassword()
    {
        // The reset is only attempted when the mechanism reports that it supports one; otherwise
        // the action does nothing.
        if (authentication.CanResetPassword)
        {
            authentication.ResetPassword();
        }
    }

    private void DoChallenge(string returnUrl, bool isPopup, bool isPersistent)
    {
        // RedirectUri carries the original returnUrl and isPopup into ChallengeAccepted, so both
        // survive the round-trip to the identity provider.
        authenticationManager.Challenge(
            new AuthenticationProperties
            {
                IsPersistent = isPersistent,
                RedirectUri = urlResolver.Action(nameof(ChallengeAccepted), "User", new{ returnUrl, isPopup })
            });
    }

    [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
    [PelvazoRoute(AllowAnonymous = true)]
    public ActionResult AuthCallback() => ChallengeAccepted(null, false);

    [PelvazoRoute("login.html", AllowAnonymous = true)]
    public HttpStatusCodeResult OldAuthCallback()
    {
        // Forwards the legacy callback path to AuthCallback and keeps the original query string. A
        // 307 keeps the request method and body, so a posted callback stays a POST.
        response.Headers.Add("Location", urlResolver.Action(nameof(AuthCallback), "User") + request.Url.Query);
        return new HttpStatusCodeResult(HttpStatusCode.TemporaryRedirect);
    }

    [HttpGet]
    [PelvazoRoute(AllowAnonymous = true)]
    public ActionResult ChallengeAccepted(string returnUrl, bool isPopup = false)
    {
        // No usable principal means the challenge did not complete, so the user is sent back to
        // the login page.
        var principal = AuthenticatedUser;
        if (principal is null)
        {
            return RedirectToAction(nameof(Login));
        }

        logger.Debug("Successfully logged in {CurrentIdentity} using {AuthenticationProtocol}", principal.Identity.DisplayId(), securityConfiguration.AuthenticationProtocol);
            
        // Popup sign-ins render a view carrying the resolved return URL instead of redirecting, so
        // the popup can hand control back to its opener.
        return isPopup
            ? View(nameof(ChallengeAccepted), new ChallengeAcceptedViewModel {ReturnUrl = ResolveReturnUrl(returnUrl)})
            : RedirectToReturnUrl(returnUrl);
    }

    [HttpGet]
    [PelvazoRoute(AllowApiUser = true, MicrosoftAppAuth = true)]
    public JsonNetResult<UserInfo> Info()
    {
        // TryCreate leaves externalUrl null on failure, so AppDomain becomes an empty string.
        Uri.TryCreate(externalUrlSetting, UriKind.Absolute, out var externalUrl);

        return JsonNetResult.CreateForApi(
            new UserInfo(
                user.User.DisplayId,
                user.User.Name,
                user.User.ActiveEmail,
                externalUrl?.Host ?? string.Empty));
    }

    private RedirectResult RedirectToReturnUrl(string returnUrl) => Redirect(ResolveReturnUrl(returnUrl));

    private string ResolveReturnUrl(string returnUrl) =>
        urlResolver.Content(IsLocalAndSafe(returnUrl) ? returnUrl : "~/");

    /// <summary>
    /// Absolute URLs must match the request host or the external host, compared case-insensitively,
    /// and must be well-formed. Relative URLs must be non-empty and well-formed, and must not start
    /// with "//" once decoded. For example, "/reports" is accepted, while "%2F%2Fhost/x" decodes to
    /// "//host/x" and is rejected. An empty string fails both branches.
    /// </summary>
    private bool IsLocalAndSafe(string url)
    {
        if (Uri.TryCreate(url, UriKind.Absolute, out var absoluteUri))
        {
            return (HostMatchesForRequestUrl(absoluteUri) || HostMatchesForExternalUrl(absoluteUri)) &&
                   absoluteUri.IsWellFormedOriginalString();
        }

        return url.IsNotEmpty() && Uri.IsWellFormedUriString(url, UriKind.Relative) && UrlIsNotProtocolRelative(url);
    }

    private bool HostMatchesForRequestUrl(Uri absoluteUri) =>
        string.Equals(request.Url.Host, absoluteUri.Host, StringComparison.OrdinalIgnoreCase);

    private bool HostMatchesForExternalUrl(Uri absoluteUri) =>
        Uri.TryCreate(externalUrlSetting, UriKind.Absolute, out var externalUrl) &&
        string.Equals(externalUrl.Host, absoluteUri.Host, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Decoding first means an encoded double slash is caught as well as a literal one.
    /// </summary>
    private static bool UrlIsNotProtocolRelative(string url) => !HttpUtility.UrlDecode(url).StartsWith("//");

    [CanBeNull]
    private IPrincipal AuthenticatedUser
    {
        get
        {
            var principal = request.User;
            // Yields null when there is no principal or identity, when the identity is not
            // authenticated, or when it is an InternalUserIdentity. Callers therefore treat
            // internal identities as not signed in.
            return principal?.Identity?.IsAuthenticated is not true || principal.Identity is InternalUserIdentity ? null : principal;
        }
    }

    [HttpGet]
    [PelvazoRoute("Logout", BypassIdentityValidation = true)]
    public RedirectResult Logout()
    {
        // The session is dropped before the mechanism logs out. Under OpenID Connect the browser
        // then goes to the configured redirect URI; for every other protocol it goes to the site
        // root.
        AbandonSession();
        
        authentication.Logout();
        var redirectUrl = securityConfiguration.AuthenticationProtocol == AuthenticationProtocol.OpenIdConnect
            ? securityConfiguration.OpenIdConnectRedirectUri
            : "~/";
        return Redirect(urlResolver.Content(redirectUrl));
    }

    private void AbandonSession()
    {
        session.Do(s => s.Abandon());
        // Replaces the client's session-id cookie, using the configured cookie name, with one that
        // has no value.
        response.Cookies.Add(new HttpCookie(sessionIdCookieNameProvider.SessionIdCookieName,""));
    }

    [HttpGet]
    [PelvazoRoute(NewUserSetup = true)]
    public async Task<RedirectResult> Join(string token, [CanBeNull] string redirectPath = null)
    {
        // Diagnostics must pass before an invitation can be accepted.
        diagnosticsChecker.EnsureDiagnosticsPass(DiagnosticsConfig.ConsumerView);
            
        // Internal users and holders of a built-in partner role, whether global or in any
        // organization, are only logged. In both cases the invitation is not accepted, but the
        // redirect still happens.
        if (user.User.IsInternalUser)
        {
            logger.Warning("Tried to accept user invitation as an internal user");
        }
        else if (policyHelper.GlobalAndAllOrgRoles(user.User).Any(r => r.IsBuiltInPartnerRole))
        {
            logger.Warning("Tried to accept user invitation as existing partner");
        }
        else
        {
            await userInvitations.AcceptInvitation(user.User, token).ConfigureAwait(false);
        }

        // Leading slashes and backslashes are trimmed so the path always stays under the app root.
        // For example, "/dash" becomes "~/dash", "//x" becomes "~/x", and null becomes "~/".
        return Redirect(urlResolver.Content("~/" + (redirectPath ?? string.Empty).TrimStart('/', '\\')));
    }
}

/// <summary>
/// Login page model filled by LoginView.
/// </summary>
public class LoginViewModel
{
    public string BackgroundColor { get; set; }
    public bool IsCustomLogo { get; set; }
    public string ClientObjectsScriptsHash { get; set; }
    public string ReturnUrl { get; set; }
    public bool IsPopup { get; set; }
    public bool AuthSupportsForm { get; set; }
    /// <summary>
    /// The splash fields default to empty HTML, so the view renders nothing for any that are not
    /// set.
    /// </summary>
    public IHtmlString SplashScript { get; set; } = new HtmlString(string.Empty);
    public IHtmlString SplashCss { get; set; } = new HtmlString(string.Empty);
    public IHtmlString SplashHtml { get; set; } = new HtmlString(string.Empty);
}

public class ChallengeAcceptedViewModel
{
    public string ReturnUrl { get; set; }
}

[UsedInTypeScript]
public class AuthenticationRequest
{
    public string Username { get; set; }
    public string Password { get; set; }
    public bool IsPersistent { get; set; }
}

/// <summary>
/// Shape returned by Info; AppDomain is the host of the external URL, or empty.
/// </summary>
public record UserInfo(string Id, string Name, string Email, string AppDomain);
