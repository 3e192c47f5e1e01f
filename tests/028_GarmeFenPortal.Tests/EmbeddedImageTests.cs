/*
 * Checks that images the portal embeds come out as usable content. These are the cookies-required
 * troubleshooting page's heading image, as a PNG data URI, and the default branding's favicon, as
 * SVG bytes. Each test builds the portal container and sets the global type-info manager before
 * resolving anything.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Web;
using Autofac;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Pages.Diagnostics;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class EmbeddedImageTests
    {
        // As Application_Start sets it: every blob reads its type's info from it.
        private static Pelvazo.DependencyInjection.IContainer BuildPortalContainer()
        {
            var container = AdminPageScriptsTests.BuildPortalContainer();
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            return container;
        }

        [Fact]
        public void TheCookiesRequiredPageCarriesItsImageAsADataUri()
        {
            var container = BuildPortalContainer();
            var previous = HttpContext.Current;
            var request = new HttpRequest("", "http://localhost/", "");
            // The browser capabilities report cookies as off, so CookiesRequired.Execute throws a
            // DiagnosticException.
            request.Browser = new HttpBrowserCapabilities { Capabilities = new Hashtable { ["cookies"] = "false" } };
            HttpContext.Current = new HttpContext(request, new HttpResponse(TextWriter.Null));
            try
            {
                var error = Assert.Throws<DiagnosticException>(() => container.Resolve<CookiesRequired>().Execute());
                // The page built from that exception carries its heading image as a base64 PNG
                // data URI.
                Assert.StartsWith("data:image/png;base64,", container.Resolve<ITroubleshootViewModelBuilder>().Build(error).HeadingImage);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }

        [Fact]
        public void TheDefaultBrandingGivesTheFaviconsBytes()
        {
            var favicon = BuildPortalContainer().Resolve<DefaultBranding>().FavIcon;
            // The favicon's bytes, decoded as UTF-8, must start with an SVG tag.
            Assert.StartsWith("<svg", Encoding.UTF8.GetString(favicon.BinaryData));
        }
    }
}
