/*
 * Rejects requests whose user may not reach the requested path, then lets the pipeline continue.
 * Invoke runs the check before calling next, so an UnauthorizedUserException stops everything
 * after it. A request passes if its path allows anonymous access or new user setup. Otherwise the
 * current user must be a support or API user, or, when a database is connected, be mapped in a
 * policy or be a permalink user on a permalink route with the sharing feature licensed. Each
 * decision is logged together with the inputs behind it.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Text;
using ILogger = Serilog.ILogger;

namespace GarmeFen.Portal.Owin.Authentication;

public class EnsureUserAuthorizedMiddleware : IPelvazoOwinMiddleware
{
    private readonly IUserProvider currentUserProvider;
    private readonly IOwinPaths owinPaths;
    private readonly ILicensedFeaturesProvider licensedFeaturesProvider;
    private readonly ISecurityConfiguration securityConfiguration;
    private readonly IPolicyHelper policyHelper;
    private readonly DatabaseProductVersion databaseProductVersion;
    private readonly ILogger logger;

    public EnsureUserAuthorizedMiddleware(IUserProvider currentUserProvider, IOwinPaths owinPaths,
        ILicensedFeaturesProvider licensedFeaturesProvider, ISecurityConfiguration securityConfiguration,
        IPolicyHelper policyHelper, DatabaseProductVersion databaseProductVersion, ILogger logger)
    {
        this.currentUserProvider = currentUserProvider;
        this.owinPaths = owinPaths;
        this.licensedFeaturesProvider = licensedFeaturesProvider;
        this.securityConfiguration = securityConfiguration;
        this.policyHelper = policyHelper;
        this.databaseProductVersion = databaseProductVersion;
        this.logger = logger;
    }

    #region IPelvazoOwinMiddleware
    public async Task Invoke(IOwinContext context, Func<Task> next)
    {
        EnsureUserAuthorized(context);
        await next();
    }
    #endregion
    #region Utils
    private void EnsureUserAuthorized(IOwinContext context)
    {
        User user = null;
        var isUserAuthorized = false;
        bool authorized;

        // Any failure while reading the user or evaluating policies becomes a diagnostics
        // exception, so a faulting provider ends the request instead of deciding it.
        try
        {
            // With no user available, isUserAuthorized stays false and only the bypass paths can
            // let the request through.
            if (currentUserProvider.UserAvailable)
            {
                user = currentUserProvider.User;
                isUserAuthorized = IsUserAuthorized(user, context);
            }

            // Bypass paths win whatever the user's own result is, and they work even when no user
            // exists.
            authorized = BypassEnforceAccess(context) || isUserAuthorized;
        }
        catch (Exception exception)
        {
            throw CreateGeneralDiagnosticsException(DiagnosticText.UserInvalidUnknown, exception);
        }

        // Each flag is recomputed for the log entry; the best organization is looked up only when
        // a user exists and IsConnectedToDatabase holds.
        var supportLogger = logger
            .ForContext("IsSupportUser", user?.IsSupport)
            .ForContext("IsApiUser", user?.IsApiUser)
            .ForContext("PermalinkAccessAllowed", PermalinkAccessAllowed(user, context))
            .ForContext("AnonymousAccessAllowed", AnonymousAccessAllowed(context))
            .ForContext("AuthenticationProtocol", securityConfiguration.AuthenticationProtocol)
            .ForContext("RequiresIdentityValidation", owinPaths.RequiresIdentityValidation(context))
            .ForContext("IsSettingUpNewUser", owinPaths.IsSettingUpNewUser(context))
            .ForContext("IsUserAuthorized", user is not null && isUserAuthorized)
            .ForContext("UserBestOrganization", user is not null && IsConnectedToDatabase
                ? Profile.GetBestOrganization(user)?.Name.Value
                : null);

        // Successes are logged at Verbose only; refusals are logged at Error and then end the
        // pipeline through the exception.
        if (authorized)
        {
            supportLogger.Verbose("Authorized {@User} to access {RequestPath}", user, context.Request.Path);
            return;
        }

        supportLogger.Error("Prevented {@User} from accessing {RequestPath}", user, context.Request.Path);
        throw new UnauthorizedUserException();
    }

    /// <summary>
    /// Support and API users pass without a database; every other user needs one, because the
    /// policy mapping and the permalink check both sit behind IsConnectedToDatabase.
    /// </summary>
    private bool IsUserAuthorized(User user, IOwinContext context)
    {
        return user.IsSupport || user.IsApiUser 
                              || (IsConnectedToDatabase && (policyHelper.IsUserMappedInGlobalOrAnyOrgPolicy(user)
                                                            || PermalinkAccessAllowed(user, context)));
    }

    /// <summary>
    /// A database counts as connected when its product version string is non-empty.
    /// </summary>
    private bool IsConnectedToDatabase => StringExtensions.IsNotEmpty(databaseProductVersion.Value);

    private bool BypassEnforceAccess(IOwinContext context)
    {
        return owinPaths.IsSettingUpNewUser(context) || AnonymousAccessAllowed(context);
    }

    private bool AnonymousAccessAllowed(IOwinContext context)
    {
        return owinPaths.IsAnonymousAllowed(context);
    }

    /// <summary>
    /// All three conditions must hold: the user's Id is a PermalinkUserId, the route permits
    /// permalinks, and the license includes the sharing feature. A null user yields false.
    /// </summary>
    private bool PermalinkAccessAllowed(User user, IOwinContext context)
    {
        return user?.Id is PermalinkUserId && RouteAllowsPermalinkAccess(context) && LicenseAllowsPermalinkAccess;
    }

    private bool RouteAllowsPermalinkAccess(IOwinContext context)
    {
        return owinPaths.IsPermalinkAccessAllowed(context);
    }

    /// <summary>
    /// Tested last in PermalinkAccessAllowed, so the license is queried only for permalink users on
    /// permalink routes.
    /// </summary>
    private bool LicenseAllowsPermalinkAccess => licensedFeaturesProvider.IsLicensed("Feature.PublicSharing");

    private static DiagnosticException CreateGeneralDiagnosticsException(string message, Exception ex)
    {
        return new UserAuthorizationFailureDiagnosticException(message, ex);
    }

    #endregion
}
