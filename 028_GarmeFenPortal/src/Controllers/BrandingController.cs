/*
 * Serves the current branding images as raw file responses, each built from the injected
 * IBranding's binary data and MIME type. The route attributes decide who can reach each image: the
 * two logos on organization routes for viewers, the home-screen icon anonymously on both
 * organization and non-organization routes, and the login-screen icon anonymously on the
 * non-organization route, reusing the dark-background logo.
 */
using System.Web.Mvc;
using System.Web.SessionState;
using Pelvazo.Web.Core.Routing;
using GarmeFen.Portal.Helpers.Branding;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(null, LowLogLevel = true)]
    public class BrandingController : Controller
    {
        private IBranding _branding;

        public BrandingController(IBranding branding)
        {
            _branding = branding;
        }

        [HttpGet]
        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        public FileContentResult LogoLightBackground()
        {
            return File(_branding.LogoLightBackground.BinaryData, _branding.LogoLightBackground.MimeType);
        }

        [HttpGet]
        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        public FileContentResult LogoDarkBackground()
        {
            return File(_branding.LogoDarkBackground.BinaryData, _branding.LogoDarkBackground.MimeType);
        }

        /// <summary>
        /// With no route attribute of its own, this action gets only the class-level route
        /// settings.
        /// </summary>
        [HttpGet]
        public FileContentResult FavIcon()
        {
            return File(_branding.FavIcon.BinaryData, _branding.FavIcon.MimeType);
        }

        [HttpGet]
        [PelvazoRoute(null, OrganizationRoute = false, AllowAnonymous = true)]
        [PelvazoRoute(null, OrganizationRoute = true, AllowAnonymous = true)]
        public FileContentResult HomeScreenIcon()
        {
            return File(_branding.HomeScreenIcon.BinaryData, _branding.HomeScreenIcon.MimeType);
        }

        [HttpGet]
        [PelvazoRoute(null, OrganizationRoute = false, AllowAnonymous = true)]
        public FileContentResult LoginScreenIcon()
        {
            // Calls the action method directly, so the login screen gets the same bytes and MIME
            // type as the dark-background logo.
            return LogoDarkBackground();
        }
    }
}
