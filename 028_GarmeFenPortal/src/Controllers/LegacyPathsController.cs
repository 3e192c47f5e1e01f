/*
 * Maps old viewer and mobile URLs to redirects onto the Home Index action. Most actions resolve an
 * OrganizationResourcePath from a resource ID, from a path within the current organization, from
 * the organization's public folder or from the user's personal folder. That path becomes route
 * values: the escaped resource path, the organization's default-culture name with slashes escaped,
 * and any filter from the current query string. Viewer links also add embedded=true. Viewer,
 * MobileIndex and MobileWithResourcePath redirect to a bare Home Index when nothing resolves. A
 * missing organization or personal folder throws UnauthorizedUserException.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Text;
using GarmeFen.Portal.Client.Controller.Helpers;

namespace GarmeFen.Portal.Controllers
{
    public class LegacyPathsController : Controller
    {
        /// <summary>
        /// The current request, read only for its URL so that a filter can be carried over into the
        /// redirect.
        /// </summary>
        private readonly IRequest _request;
        private readonly IOrganizationResourcePathFactory _organizationResourcePathFactory;
        private readonly IOrganizationSource _organizationSource;
        private readonly IOrganizationScopedProfile _organizationScopedProfile;
        private readonly IResourcePathEncoder _resourcePathEncoder;

        public LegacyPathsController(IRequest request, IOrganizationResourcePathFactory organizationResourcePathFactory,
            IOrganizationSource organizationSource, IOrganizationScopedProfile organizationScopedProfile,
            IResourcePathEncoder resourcePathEncoder)
        {
            _request = request;
            _organizationResourcePathFactory = organizationResourcePathFactory;
            _organizationSource = organizationSource;
            _organizationScopedProfile = organizationScopedProfile;
            _resourcePathEncoder = resourcePathEncoder;
        }

        [HttpGet]
        [PelvazoRoute("LegacyView/{*resourcePath}", OrganizationRoute = true, EntryPath = true)]
        [PelvazoRoute("Pages/Viewer.aspx", OrganizationRoute = true, EntryPath = true)]
        [PelvazoRoute("Pages/FullViewer.aspx", OrganizationRoute = true, EntryPath = true)]
        public RedirectToRouteResult Viewer(IResourcePath resourcePath, System.Guid? resourceId)
        {
            // A resourceId takes precedence over the path. The path form is resolved within the
            // organization given by the organization source.
            OrganizationResourcePath organizationResourcePath = resourceId.HasValue ?
                _organizationResourcePathFactory.Build(resourceId.Value) :
                _organizationResourcePathFactory.Build(resourcePath, _organizationSource.Organization);
            if (organizationResourcePath == null)
                return RedirectToAction("Index", "Home");

            var queryParams = CreateParamsForEmbedded(organizationResourcePath);
            // Example: a resolved path yields the route values resourcePath, organization and
            // embedded=true, plus Filter when the query string has one. Values that are not in the
            // route template end up as query parameters on Home Index.
            return RedirectToAction("Index", "Home", new RouteValueDictionary(queryParams));
        }

        [HttpGet]
        [PelvazoRoute("Mobile/Index", OrganizationRoute = true, EntryPath = true)]
        [PelvazoRoute("Mobile/Index/{id}", OrganizationRoute = true, EntryPath = true)]
        public RedirectToRouteResult MobileIndex(System.Guid? id)
        {
            // The Mobile/Index route without an id lands here and goes to the home page.
            if (id == null)
                return RedirectToAction("Index", "Home");

            OrganizationResourcePath organizationResourcePath = _organizationResourcePathFactory.Build(id.Value);
            if (organizationResourcePath == null)
                return RedirectToAction("Index", "Home");
            return RedirectFromMobileToConsumer(organizationResourcePath);
        }

        [HttpGet]
        [PelvazoRoute("Mobile/Public", OrganizationRoute = true, EntryPath = true)]
        public RedirectToRouteResult MobilePublic()
        {
            var organization = _organizationSource.Organization;
            if (organization == null)
                throw new UnauthorizedUserException();
            // The organization's public folder reference supplies the ID that is resolved.
            var publicFolderId = organization.PublicFolderReference.Id;
            OrganizationResourcePath organizationResourcePath = _organizationResourcePathFactory.Build(publicFolderId);
            return RedirectFromMobileToConsumer(organizationResourcePath);
        }

        [HttpGet]
        [PelvazoRoute("Mobile/Personal", OrganizationRoute = true, EntryPath = true)]
        public RedirectToRouteResult MobilePersonal()
        {
            var organization = _organizationSource.Organization;
            if (organization == null)
                throw new UnauthorizedUserException();
            var personalFolder = _organizationScopedProfile.PersonalFolder;
            // A null folder and a folder without a value are both treated as unauthorized.
            if (personalFolder == null || !personalFolder.HasValue)
                throw new UnauthorizedUserException();
            OrganizationResourcePath organizationResourcePath = _organizationResourcePathFactory.Build(personalFolder.Id);
            return RedirectFromMobileToConsumer(organizationResourcePath);
        }

        [HttpGet]
        [PelvazoRoute("Mobile/Home", OrganizationRoute = true, EntryPath = true)]
        public RedirectToRouteResult MobileHome()
        {
            // Unlike Viewer and MobileIndex, this action and the fallbacks in
            // MobileWithResourcePath use permanent (301) redirects.
            return RedirectToActionPermanent("Index", "Home");
        }

        [HttpGet]
        [PelvazoRoute("Mobile/{*resourcePath}", OrganizationRoute = true, EntryPath = true)]
        public RedirectToRouteResult MobileWithResourcePath(IResourcePath resourcePath)
        {
            if (resourcePath == null)
                return RedirectToActionPermanent("Index", "Home");

            OrganizationResourcePath organizationResourcePath =
                _organizationResourcePathFactory.Build(resourcePath, _organizationSource.Organization);
            if (organizationResourcePath == null)
                return RedirectToActionPermanent("Index", "Home");

            return RedirectFromMobileToConsumer(organizationResourcePath);
        }

        private RedirectToRouteResult RedirectFromMobileToConsumer(OrganizationResourcePath path)
        {
            var queryParams = CreateParams(path);
            return RedirectToAction("Index", "Home", new RouteValueDictionary(queryParams));
        }

        private Dictionary<string, object> CreateParamsForEmbedded(OrganizationResourcePath organizationResourcePath)
        {
            var queryParams = CreateParams(organizationResourcePath);
            // Adds embedded=true on top of the common parameters. Only Viewer uses this; the
            // mobile redirects do not.
            queryParams["embedded"] = true;
            return queryParams;
        }

        private Dictionary<string, object> CreateParams(OrganizationResourcePath organizationResourcePath)
        {
            var queryParams = new Dictionary<string, object>();
            queryParams["resourcePath"] = organizationResourcePath.ResourcePath.EscapedPath;
            // Takes the organization's default-culture name, and the resource path encoder escapes
            // any slashes in it before it goes into the route values.
            queryParams["organization"] = _resourcePathEncoder.EscapeSlashes(organizationResourcePath.Organization.Name.DefaultCultureValue);
            AddFilterIfPresent(queryParams);
            return queryParams;
        }

        private void AddFilterIfPresent(IDictionary<string, object> queryParams)
        {
            // The filter is read from the current request URL, so a filter on the old link carries
            // over. An empty result adds no Filter key.
            string filter = RequestHelper.GetFilterFromQueryString(_request.Url);
            if (filter.IsNotEmpty())
                queryParams["Filter"] = filter;
        }
    }
}
