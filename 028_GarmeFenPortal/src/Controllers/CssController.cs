/*
 * Serves stylesheets over HTTP GET in three ways. The portal, consumer, loading-splash and admin
 * bundles are turned into CSS by the caching compiler. The theme, feature-switch and image-class
 * builders are returned as uncompiled Less behind a header comment. Per-page groups are looked up
 * by name and compiled with sliding cache expiry. StylesheetGroupUrlHelper builds the query string
 * that the Group action reads back, sharing its key names through the controller's constants.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.SessionState;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Caching;
using Pelvazo.Text;
using Pelvazo.Web;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Controllers
{
	/// <summary>
	/// Read-only session state lets actions read session data without taking the write lock, so
	/// parallel stylesheet requests from one session are not serialised.
	/// </summary>
	[Minify]
	[ShowTechnicalError]
	[PelvazoRoute(null, LowLogLevel = true)]
	[SessionState(SessionStateBehavior.ReadOnly)]
	public class CssController : Controller
	{
		private readonly PortalStyleSheets portalStyleSheets;
		private readonly ConsumerStyleSheets consumerStyleSheets;
		private readonly IThemeComponentsStyleSheetBuilder themeComponentsBuilder;
		private readonly FeatureSwitchesStyleSheetBuilder featureSwitchesBuilder;
		private readonly AllImageClassesStyleSheetBuilder allImageClassesStyleSheetBuilder;
		private readonly ICachingStyleSheetCompiler cachingStyleSheetCompiler;
		private readonly LoadingSplashStyleSheets loadingSplashStyleSheets;
		private readonly AdminStyleSheets adminStyleSheets;
		
		/// <summary>
		/// Every dependency is required; a null argument fails construction with
		/// ArgumentNullException instead of surfacing later as a null reference inside an action.
		/// </summary>
		public CssController(
			PortalStyleSheets portalStyleSheets,
			ConsumerStyleSheets consumerStyleSheets,
			IThemeComponentsStyleSheetBuilder themeComponentsBuilder,
			FeatureSwitchesStyleSheetBuilder featureSwitchesBuilder,
			AllImageClassesStyleSheetBuilder allImageClassesStyleSheetBuilder,
			ICachingStyleSheetCompiler cachingStyleSheetCompiler,
			LoadingSplashStyleSheets loadingSplashStyleSheets,
			AdminStyleSheets adminStyleSheets)
		{
			this.portalStyleSheets = portalStyleSheets ?? throw new ArgumentNullException(nameof(portalStyleSheets));
			this.consumerStyleSheets = consumerStyleSheets ?? throw new ArgumentNullException(nameof(consumerStyleSheets));
			this.themeComponentsBuilder = themeComponentsBuilder ?? throw new ArgumentNullException(nameof(themeComponentsBuilder));
			this.featureSwitchesBuilder = featureSwitchesBuilder ?? throw new ArgumentNullException(nameof(featureSwitchesBuilder));
			this.allImageClassesStyleSheetBuilder = allImageClassesStyleSheetBuilder ?? throw new ArgumentNullException(nameof(allImageClassesStyleSheetBuilder));
			this.cachingStyleSheetCompiler = cachingStyleSheetCompiler ?? throw new ArgumentNullException(nameof(cachingStyleSheetCompiler));
			this.loadingSplashStyleSheets = loadingSplashStyleSheets ?? throw new ArgumentNullException(nameof(loadingSplashStyleSheets));
			this.adminStyleSheets = adminStyleSheets ?? throw new ArgumentNullException(nameof(adminStyleSheets));
		}

		[HttpGet]
		[PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
		[CacheForever("hash", "browser")]
		public ContentResult Portal()
		{
			return Css(portalStyleSheets);
		}
		
		[HttpGet]
		[PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
		[CacheForever("hash")]
		public ActionResult Consumer()
		{
			return Css(consumerStyleSheets);
		}

		[HttpGet]
		[PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
		public ContentResult ThemeComponents()
		{
			return Less(themeComponentsBuilder, nameof(ThemeComponents));
		}

		[HttpGet]
		[PelvazoRoute(null, AllowViewer = true)]
		public ContentResult FeatureSwitches()
		{
			return Less(featureSwitchesBuilder, nameof(FeatureSwitches));
		}

		[HttpGet]
		[PelvazoRoute(null, AllowViewer = true)]
		public ContentResult ImageClasses()
		{
			return Less(allImageClassesStyleSheetBuilder, nameof(ImageClasses));
		}

		[HttpGet]
		[PelvazoRoute(null, AllowAnonymous = true)]
		[CacheForever("hash")]
		public ContentResult LoadingSplash()
		{
			return Css(loadingSplashStyleSheets);
		}
		
		[HttpGet]
		[PelvazoRoute(null, AllowPreStartup = true, AllowAnonymous = true)]
		[CacheForever()]
		public ContentResult Admin()
		{
			return Css(adminStyleSheets);
		}
		
		/// <summary>
		/// Builds the header as a Less value and joins it, through explicit string conversions, in
		/// front of the builder's Less content. The result is sent as text/less without compiling,
		/// so the header must stay valid Less comment syntax.
		/// </summary>
		private ContentResult Less(IStyleSheetBuilder styleSheetBuilder, string action)
		{
			var comment = new Less("// From http://localhost/GarmeFen/Css/" + action + Environment.NewLine + "// Required for intellisense only" + Environment.NewLine);
			return Content((string)comment + (string)styleSheetBuilder.Build().Content, "text/less");
		}

		/// <summary>
		/// Delegates to the compiler, which returns cached CSS for these stylesheets when it has
		/// them and compiles otherwise; no expiry type is passed here, unlike in Group.
		/// </summary>
		private ContentResult Css(IEnumerable<IStyleSheet> stylesheets) => 
			Css(cachingStyleSheetCompiler.CachedOrCompileToCss(stylesheets));
		
		/// <summary>
		/// All CSS responses, including the empty one from Group, go out as UTF-8 text/css.
		/// </summary>
		private ContentResult Css(string css) => 
			Content(css, "text/css", System.Text.Encoding.UTF8);



		/// <summary>
		/// The application's virtual root with one trailing slash, plus the group route: root
		/// /GarmeFen gives /GarmeFen/Css/Group, and root / gives /Css/Group.
		/// </summary>
		public static string CssGroupHandlerPath => VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath) + CssGroupBaseUrl;
		private const string CssGroupBaseUrl = "Css/Group";

		[HttpGet]
		[PelvazoRoute(null, AllowViewer = true)]
		[CacheForever("*")]
		public ContentResult Group(string group, string pageKey)
		{
			// Groups are fetched for this pageKey and the current request; the named group is then
			// picked from them.
			var stylesheetGroups = StylesheetSessionHelper.GetStylesheetGroups(System.Web.HttpContext.Current, pageKey);
			// An empty group name, or one not registered for the page, yields an empty stylesheet
			// instead of an error.
			if (group.IsNotEmpty() && stylesheetGroups.TryGetValue(group, out var stylesheetGroup))
			{
				// Sliding expiry keeps the compiled group CSS cached only while it keeps being
				// requested.
				return Css(cachingStyleSheetCompiler.CachedOrCompileToCss(stylesheetGroup.StyleSheets, CacheExpireType.Sliding));
			}
			
			return Css(string.Empty);
		}

		/// <summary>
		/// These names must match the Group action's parameter names, because the URL helper writes
		/// them as query keys that model binding maps back to group and pageKey.
		/// </summary>
		internal const string CssGroupGroupKey = "group";
		internal const string CssGroupPageKeyKey = "pageKey";
	}

	public static class StylesheetGroupUrlHelper
	{
		public static string GetStylesheetGroupUrl(
			string groupName,
			string pageKey,
			string hash)
		{
			// Hash and the current browser value are not bound by Group, but they change the URL
			// whenever either of them changes.
			return $"{CssController.CssGroupHandlerPath}?{CssController.CssGroupGroupKey}={groupName}&{CssController.CssGroupPageKeyKey}={pageKey}&hash={hash}&browser={UserAgent.Current}";
		}
	}
}
