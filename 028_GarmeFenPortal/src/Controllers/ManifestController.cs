/*
 * Produces a web app manifest as JSON, available anonymously on both organization and
 * non-organization routes. The name and short name come from the branding parameters, and the
 * start URL is Home Index. A single icon points to the branding controller's HomeScreenIcon action
 * and passes the current organization's ID when one exists.
 */
using System.Drawing;
using System.Web.Mvc;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.Mvc;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Blobs;
using GarmeFen.Portal.Helpers.Branding;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(null, LowLogLevel = true)]
    public class ManifestController : Controller
    {
        private IUrlResolver _urlResolver;
        private IBranding _branding;
        private IBrandingParameters _brandingParameters;
        private IOrganizationSource _organization;

        public ManifestController(IUrlResolver urlResolver, IBranding branding, IBrandingParameters brandingParameters, IOrganizationSource organization)
        {
            _urlResolver = urlResolver;
            _branding = branding;
            _brandingParameters = brandingParameters;
            _organization = organization;
        }

        [HttpGet, PelvazoRoute("Manifest", OrganizationRoute = false, AllowAnonymous = true)]
        [PelvazoRoute("Manifest", OrganizationRoute = true, AllowAnonymous = true)]
        public JsonNetResult Index()
        {
            // Uses the icon's real pixel size when the branding icon is an ImageBlob. Otherwise
            // the size falls back to 192 by 192, so sizes becomes "192x192".
            var imageSize = (_branding.HomeScreenIcon as ImageBlob)?.GetSize() ?? new Size(192, 192);

            return JsonNetResult.CreateAnon(new
            {
                name = _brandingParameters.ApplicationName,
                short_name = _brandingParameters.ApplicationName,
                start_url = Url.Action("Index", "Home"),
                display = "standalone",
                icons = new[]
                {
                    new
                    {
                        // When no organization is resolved, the organization route value is null.
                        src = _urlResolver.Action("HomeScreenIcon", "Branding", new {organization = _organization.Organization?.Id} ),
                        sizes = $"{imageSize.Width}x{imageSize.Height}",
                        type = "image/png",
                        purpose = "any maskable",
                    },
                },
                theme_color = "#FAB589",
                background_color = "#FAB589"
            });
        }
    }
}
