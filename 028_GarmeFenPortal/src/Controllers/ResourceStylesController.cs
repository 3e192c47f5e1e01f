/*
 * Serves the resource style sheet as CSS over GET. The builder produces a style sheet, the caching
 * compiler returns cached CSS or compiles it with a sliding expiry, and the result is minified.
 */
using System.Web.Mvc;
using System.Web.SessionState;
using GarmeFen.Portal.Helpers;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Controllers
{
	[SessionState(SessionStateBehavior.ReadOnly)]
	[ResourceController]
	public class ResourceStylesController : Controller
	{
		private readonly ICssMinifier _minifier;
		private readonly ICachingStyleSheetCompiler _cachingStyleSheetCompiler;
		private readonly ResourceStylesStyleSheetBuilder _styleSheetBuilder;

		public ResourceStylesController(ICssMinifier minifier, ICachingStyleSheetCompiler cachingStyleSheetCompiler, ResourceStylesStyleSheetBuilder styleSheetBuilder)
		{
			_minifier = minifier;
			_cachingStyleSheetCompiler = cachingStyleSheetCompiler;
			_styleSheetBuilder = styleSheetBuilder;
		}

		[HttpGet]
		[PelvazoRoute(OrganizationRoute = true, AllowViewer = true, LowLogLevel = true)]
		public ActionResult Css()
		{
			var styleSheet = _styleSheetBuilder.Build();
			var css = _cachingStyleSheetCompiler.CachedOrCompileToCss(new[] { styleSheet }, CacheExpireType.Sliding);
			// Minification runs on every request, including when the compiled CSS came from the
			// cache.
			return Content(_minifier.Minify(css), "text/css");
		}
	}
}
