/*
 * Turns resource entry URLs into redirects to the "Design" route. Open sends mobile browsers to
 * Home/Index with the resource path and sends everyone else through Design. Design copies the
 * current query string, replaces resourcePath with the organization-scoped escaped path and
 * redirects. Compare resolves two paths to IDs and redirects with both IDs and a Compare flag,
 * raising ResourceNotFoundException for a path that does not resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Portal.Pages;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    public class ResourceController : Controller
    {
        private readonly IOrganizationResourcePathFactory _orgResourcePathFactory;
        private readonly IOrganization _organization;
        private readonly IResourcePathLoader _resourceLoader;
        private readonly IUrlResolver _urlResolver;
        private readonly IUserAgent _userAgent;

        public ResourceController(
            IOrganizationResourcePathFactory orgResourcePathFactory,
            IOrganization organization,
            IResourcePathLoader resourceLoader,
            IUrlResolver urlResolver,
            IUserAgent userAgent)
        {
            _orgResourcePathFactory = orgResourcePathFactory;
            _organization = organization;
            _resourceLoader = resourceLoader;
            _urlResolver = urlResolver;
            _userAgent = userAgent;
        }

        [HttpGet]
        [PelvazoRoute("Resource/{*resourcePath}", OrganizationRoute = true, EntryPath = true)]
        public ActionResult Open(IResourcePath resourcePath)
        {
            if (_userAgent.IsMobile)
            {
                var routeValues = new Dictionary<string,object>{{"resourcePath", resourcePath}};
                var mobileUrl = _urlResolver.Action("Index", "Home", routeValues);
                return Redirect(mobileUrl);
            }
            // Non-mobile requests call Design directly, so both entry routes end in the same
            // redirect.
            return Design(resourcePath);
        }        

        [HttpGet]
        [PelvazoRoute("Design/{*resourcePath}", OrganizationRoute = true, EntryPath = true)]
        public ActionResult Design(IResourcePath resourcePath)
        {
            // Example: GET Design/Sales/Q1?theme=dark yields route values theme="dark" plus
            // resourcePath set to the org path's EscapedPath, then redirects to "Design".
            var queryParams = QueryParamsForResourcePath(resourcePath);
            return RedirectToRoute("Design", new RouteValueDictionary(queryParams));
        }

        private Dictionary<string, object> QueryParamsForResourcePath(IResourcePath resourcePath)
        {
            var orgPath = _orgResourcePathFactory.Build(resourcePath, _organization);
            var queryParams = CurrentQueryParams();
            // This is set after the query string is copied, so an incoming resourcePath parameter
            // is overwritten. If the factory returns null, the value becomes null.
            queryParams["resourcePath"] = orgPath?.EscapedPath;
            return queryParams;
        }

        private Dictionary<string, object> CurrentQueryParams()
        {
            // Request is null when the controller runs outside an HTTP request, and the ?? below
            // turns that into an empty dictionary. Repeated keys such as ?a=1&a=2 come back from
            // the indexer joined as "1,2".
            var queryDictionary = Request?
                .QueryString
                .AllKeys
                .Where(k => k.IsNotEmpty())
                .ToDictionary(k => k, k => (object)Request.QueryString[k]);

            return queryDictionary ?? new Dictionary<string, object>();
        }


        [HttpGet]
        [PelvazoRoute("Compare", OrganizationRoute = true, EntryPath = true)]
        public RedirectToRouteResult Compare(IResourcePath to, IResourcePath from)
        {
            var toId = _resourceLoader.ResolvePath(to, _organization);
            var fromId = _resourceLoader.ResolvePath(from, _organization);

            // The target path is checked first, so when both paths fail the exception names the
            // target.
            if (!toId.HasValue) throw new ResourceNotFoundException(to);
            if (!fromId.HasValue) throw new ResourceNotFoundException(from);

            var routeValues = new Dictionary<string, object> {
                { "Compare", true },
                { "fromResourceId", fromId.Value },
                { "toResourceId", toId.Value } };
            return RedirectToRoute("Design", new RouteValueDictionary(routeValues));
        }
    }

    public class ResourceNotFoundException : LocalizedException
    {
        public ResourceNotFoundException(IResourcePath path) : base(
            $"Could not locate resource: {path}",
            PageText.Message_PathNotFound.FormatLocal(path))
        { }

        /// <summary>
        /// Unlike the path constructor, this one puts the ID only in the exception message; the
        /// localized text is a fixed message.
        /// </summary>
        public ResourceNotFoundException(Guid resourceId) : base(
            $"Could not locate resource with ID {resourceId}",
            PageText.Message_NotFound)
        { }
    }
}
