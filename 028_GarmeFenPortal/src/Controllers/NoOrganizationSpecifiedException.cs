/*
 * Redirects organization entry paths and keeps the request's query values. The root path goes to
 * the design route or to the Home index with the resource path, depending on a switch, a setting
 * and the user agent; the old Main.aspx path goes permanently to design. Also declares an
 * exception type with no members of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Client.Controller.Helpers;
using GarmeFen.Portal.Helpers.Compatibility;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
	/// <summary>
	/// Adds nothing to Exception; the redirect code below never throws it.
	/// </summary>
	public class NoOrganizationSpecifiedException : Exception
	{
		public NoOrganizationSpecifiedException()
		{ }
	}

	public class RedirectController : Controller
	{
		private readonly IRequest _request;
		private readonly NewUIByDefault _newUIByDefault;
		private readonly IUserAgent _userAgent;
		private readonly IUrlResolver _urlResolver;

		/// <summary>
		/// Only the resolver and request are null-checked; newUIByDefault and userAgent are used
		/// unchecked in Root.
		/// </summary>
		public RedirectController(IUrlResolver urlResolver, IRequest request, NewUIByDefault newUIByDefault, IUserAgent userAgent)
		{
			if (urlResolver == null)
			{
				throw new ArgumentNullException("urlResolver");
			}
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}
			_urlResolver = urlResolver;
			_request = request;
			_newUIByDefault = newUIByDefault;
			_userAgent = userAgent;
		}

		[PelvazoRoute("", OrganizationRoute = true, EntryPath = true)]
		public ActionResult Root(IResourcePath resourcePath)
		{
			// Design is chosen only when the switch is on, the new-UI setting is true and the
			// agent is not mobile; any other combination goes to the consumer Home index.
			return Redirect(PortalSwitch.DesignPageByDefault.Enabled && _newUIByDefault.Value && !_userAgent.IsMobile
				? DesignRedirectUrl()
				: ConsumerRedirectUrl(resourcePath));
		}

		[PelvazoRoute("Pages/Main.aspx", OrganizationRoute = true, EntryPath = true)]
		public ActionResult Design()
		{
			// RedirectPermanent sends a 301, so clients may cache the move from the old page path.
			return RedirectPermanent(DesignRedirectUrl());
		}

		private string DesignRedirectUrl()
		{
			return _urlResolver.RouteUrl("Design", QueryStringDictionary());
		}

		private string ConsumerRedirectUrl(IResourcePath path)
		{
			var routeValues = CurrentQueryParamsWithResourcePath(path);
			return _urlResolver.Action("Index", "Home", routeValues);
		}

		private Dictionary<string, object> CurrentQueryParamsWithResourcePath(IResourcePath resourcePath)
		{
			var routeValues = ParseQueryStringValues();
			// The dictionary ignores case, so a query key such as "ResourcePath" is overwritten by
			// the route's resource path.
			routeValues["resourcePath"] = resourcePath;
			return routeValues;
		}

		private Dictionary<string, object> ParseQueryStringValues()
		{
			Dictionary<string, object> routeValues = QueryStringDictionary();
			var queryString = RequestHelper.GetFilterFromQueryString(_request.Url);

			// Added only when a filter is found; it likewise replaces any query key named "filter"
			// in any casing.
			if (queryString.IsNotEmpty())
				routeValues["Filter"] = queryString;

			return routeValues;
		}

		private Dictionary<string, object> QueryStringDictionary()
		{
			// Keys failing IsNotEmpty are dropped, and values are stored as object to suit
			// route-value dictionaries.
			return _request.QueryString.AllKeys
				.Where(k => k.IsNotEmpty())
				.ToDictionary(k => k, k => (object)_request.QueryString[k], StringComparer.OrdinalIgnoreCase);
		}
	}
}
