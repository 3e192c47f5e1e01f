/*
 * Decides which organization a request targets, but only once startup has reached the
 * persistence-upgraded stage. Sources are tried in a fixed order: the route's organization value
 * when the route asks for it, then the OrganizationId header, then the only organization when the
 * route allows a single-organization default, and finally the request's permalink. The first
 * source that applies decides the result. A missing, malformed or unknown value in the first three
 * sources throws instead of falling through to the next source.
 */
namespace GarmeFen.Portal.Modules
{
    using System;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Initialization;
    using GarmeFen.Core.Persistence;
    using GarmeFen.Core.Security;
    using GarmeFen.Portal.Controllers;
    using GarmeFen.Portal.Owin.Authentication;
    using Pelvazo.Collections;
    using Pelvazo.Utilities;
    using Pelvazo.Web.Core;
    using Pelvazo.Web.Core.Mvc;

    [SingleInstance]
    public class RequestOrganizationResolver
    {
        private readonly IOrganizations _organizations;

        private readonly AppStartupStatus _appStartupStatus;

        private readonly IPermalinksRepository _permalinks;

        public RequestOrganizationResolver(IOrganizations organizations, AppStartupStatus appStartupStatus, IPermalinksRepository permalinks)
        {
            this._organizations = organizations;
            this._appStartupStatus = appStartupStatus;
            this._permalinks = permalinks;
        }

        public Organization ResolveOrganization(IRequestContext context)
        {
            // Before the status reaches PersistenceUpgraded, no source is consulted and every
            // request resolves to null.
            if (_appStartupStatus.Status >= InitializationStatus.PersistenceUpgraded)
            {
                if (context.RouteData.HasToken("shouldUseOrganizationFromUrl"))
                {
                    // Once the route carries the token, the URL must supply the organization; a
                    // missing route value throws, and the header is never tried.
                    var orgFromUrl = context.RouteData.Values[OrgRouteProvider.RouteParameter] as string;
                    if (orgFromUrl == null)
                    {
                        throw new NoOrganizationSpecifiedException();
                    }

                    var organization = _organizations.GetOrganization(orgFromUrl);
                    return organization ?? throw new OrganizationNotFoundException();
                }

                var orgIdHeader = context.Request.Headers["OrganizationId"];
                // A header that is present but not a GUID, such as "abc", throws
                // NoOrganizationSpecifiedException instead of being skipped.
                if (orgIdHeader != null)
                {
                    if (!Guid.TryParse(orgIdHeader as string, out var organizationId))
                    {
                        throw new NoOrganizationSpecifiedException();
                    }

                    var organization = _organizations.GetOrganization(organizationId);
                    return organization ?? throw new OrganizationNotFoundException();
                }

                if (context.RouteData.HasToken("singleOrganization"))
                {
                    // A null result here becomes MultipleOrganizationsFoundException, whose
                    // message tells the caller to send the OrganizationId header.
                    var organization = _organizations.AllOrganizations.SingleOrDefaultIfMore();
                    return organization ?? throw new MultipleOrganizationsFoundException();
                }

                var permalinkId = PermalinkAuthenticationMiddleware.PermalinkIdFromRequest(context);
                if (permalinkId != null)
                {
                    var permalink = _permalinks.Get(permalinkId);
                    // Unlike the earlier branches, this one throws no not-found exception of its
                    // own, so the value Safe yields is returned as it is.
                    return permalink.Safe(l => _organizations.GetOrganization(l.OrganizationId));
                }
            }

            // Null means no source applied or startup is not far enough along.
            return null;
        }
    }
}
