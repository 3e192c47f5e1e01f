/*
 * Classifies OWIN requests for the pipeline: twelve of the fourteen members answer a yes-or-no
 * question about a context, such as whether anonymous, pre-startup, permalink or API user access
 * is allowed. The other two give the organization for a request and its route data.
 */
using Microsoft.Owin;
using Pelvazo.Collections;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Owin
{
    public interface IOwinPaths
    {
        bool IsAnonymousAllowed(IOwinContext context);
        bool RequiresIdentityValidation(IOwinContext context);
        bool IsAllowedPreStartup(IOwinContext context);
        bool IsEntryPath(IOwinContext context);
        bool IsSettingUpNewUser(IOwinContext context);
        bool IsMicrosoftAppAuthentication(IOwinContext context);
        bool RequiresWindowsAuthentication(IOwinContext context);
        /// <summary>
        /// The Maybe return lets a request map to no organization without using null.
        /// </summary>
        Maybe<Organization> GetOrganizationFromRequest(IOwinContext context);
        /// <summary>
        /// Unlike the other members, this takes the request alone rather than the whole context.
        /// </summary>
        IRouteData RouteData(IOwinRequest request);
        bool ExcludedInCloud(IOwinContext context);
        bool IsWebApiRoute(IOwinContext context);
        bool AllowsApiUserAuthentication(IOwinContext context);
        bool IsPermalinkAccessAllowed(IOwinContext context);
        bool IsLowLogLevelRoute(IOwinContext context);
    }
}
