/*
 * For each request, picks the preferred cultures from the current user's profile options for the
 * current organization. When such options exist, it saves the choice back to that profile. It then
 * overrides the current cultures and records them on the request context while the rest of the
 * pipeline runs. The override is disposed in a finally block, so it is undone even if later
 * middleware throws.
 */
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Microsoft.Owin;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal.Owin;

/// <summary>
/// Registered as one shared instance, so fields hold only injected services. Per-request data
/// travels through the IOwinContext and IRequestContext.
/// </summary>
[SingleInstance]
public class RequestLocalizationMiddleware : IPelvazoOwinMiddleware
{
    private readonly IRequestContext _requestContext;
    private readonly IUserProvider _userProvider;
    private readonly IOwinPaths _owinPaths;
    private readonly IStaticOrganizationProvider _organizationProvider;
    private readonly IProfileService _profiles;
    private readonly IPreferredCulturePicker _culturePicker;

    public RequestLocalizationMiddleware(
        IRequestContext requestContext,
        IUserProvider userProvider,
        IOwinPaths owinPaths,
        IStaticOrganizationProvider organizationProvider,
        IProfileService profiles,
        IPreferredCulturePicker culturePicker)
    {
        _requestContext = requestContext;
        _userProvider = userProvider;
        _owinPaths = owinPaths;
        _organizationProvider = organizationProvider;
        _profiles = profiles;
        _culturePicker = culturePicker;
    }

    public async Task Invoke(IOwinContext context, System.Func<Task> next)
    {
        var options = UserProfileOptions(context);
        // options is null when there is no user, no organization or no existing profile. The
        // picker is still called in that case.
        var cultureSet = _culturePicker.PreferredCultures(options);

        if (options is not null)
        {
            ProfileCultureUpdater.SaveToProfile(options, _profiles, cultureSet);
        }

        // OverrideCultures may return null, which is why the dispose below is null-conditional.
        var overriddenCultures = CurrentCultures.OverrideCultures(cultureSet);

        try
        {
            _requestContext.SetRequestCultures(cultureSet);
            await next();
        }
        finally
        {
            overriddenCultures?.Dispose();
        }
    }
    /// <summary>
    /// Needs both an available user and a resolvable organization. The organization comes from the
    /// static provider first and from the request path as a fallback.
    /// </summary>
    private IProfileOptions? UserProfileOptions(IOwinContext context)
    {
        if (_userProvider.UserAvailable)
        {
            var currentOrganization = CurrentOrganization(context);

            if (currentOrganization is not null)
            {
                return _profiles.GetExistingProfile(_userProvider.User)
                    ?.GetOptions(currentOrganization.TypedId);
            }
        }

        return null;
    }
    private Organization? CurrentOrganization(IOwinContext context) =>
        _organizationProvider.Organization
        ?? _owinPaths.GetOrganizationFromRequest(context)
        .OrNull();
}
