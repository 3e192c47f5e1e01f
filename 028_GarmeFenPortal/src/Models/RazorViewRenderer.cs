/*
 * Renders a Razor view file with a given model to a string without a real controller. It builds a
 * controller context around an empty placeholder controller and is registered as a single
 * IRazorViewRenderer instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controllers;

namespace GarmeFen.Portal.Models
{
	[SingleInstance(As = new[] {typeof (IRazorViewRenderer)})]
	public class RazorViewRenderer: IRazorViewRenderer
	{
		public string Render(object model, string filePath)
		{
			var routeData = new RouteData();
			// The route data names a controller to match the placeholder controller that builds
			// the context.
			routeData.Values.Add("controller", "FakeController");

			// When HttpContext.Current is null, a minimal request and response are built so
			// rendering can still proceed.
			var fakeControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current ?? FakeContext()),
				routeData,
				new FakeController());

			var razor = new RazorView(fakeControllerContext, filePath, null, false, null);
			// The writer uses the invariant culture, and the rendered text is read only after
			// Render writes into it.
			using (var sw = new StringWriter(CultureInfo.InvariantCulture))
			{
				razor.Render(new ViewContext(fakeControllerContext, razor,
					new ViewDataDictionary(model),
					new TempDataDictionary(),
					sw), sw);

				return sw.ToString();
			}
		}

		private static HttpContext FakeContext()
		{
			return new HttpContext(new HttpRequest("tmp", "file://tmp", String.Empty), new HttpResponse(null));
		}

		private class FakeController : Controller
		{
		}
	}
}
