#nullable enable

using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Mvc;

namespace Pelvazo.Web.Core.Api;

/// <summary>
/// Builds an action's URL under an organization: the action's route with the organization's escaped name as the
/// "organization" value (as the organization redirection fills it). No file held it (SwitchingActionUrlBuilder takes it);
/// written beside <see cref="NonOrganizationActionUrlBuilder"/>, which it follows.
/// </summary>
[SingleInstance(As = [typeof(IOrganizationActionUrlBuilder)])]
public class OrganizationActionUrlBuilder : IOrganizationActionUrlBuilder
{
    private readonly IUrlHelperFactory _urlHelperFactory;
    private readonly IResourcePathEncoder _resourcePathEncoder;

    public OrganizationActionUrlBuilder(IUrlHelperFactory urlHelperFactory, IResourcePathEncoder resourcePathEncoder)
    {
        _urlHelperFactory = urlHelperFactory;
        _resourcePathEncoder = resourcePathEncoder;
    }

    public string CacheKey(IOrganization organization) => organization.Id.ToString();

    public string? Build(ActionDescriptor action, IOrganization organization)
    {
        UrlHelper urlHelper = _urlHelperFactory.Create();
        RouteValueDictionary routeValues = urlHelper.RequestContext.RouteData.Values;
        Dictionary<string, object?> oldRouteValues = new(routeValues);

        // As NonOrganizationActionUrlBuilder: the current request's values stay out of the URL and are put back.
        routeValues.Init(new RouteValueDictionary
        {
            [OrgRouteProvider.RouteParameter] = _resourcePathEncoder.EscapeSlashes(organization.Name.DefaultCultureValue)
        });
        string? url = urlHelper.Action(action.ActionName, action.ControllerDescriptor.ControllerName, routeValues);
        routeValues.Init(oldRouteValues);

        return url?.TrimEnd('/');
    }
}
