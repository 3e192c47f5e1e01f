/*
 * Stores feature switch overrides as cookies named after each switch. InitializeUserOverrides
 * clears overridden switches, then copies any query-string value for a known switch into a
 * response cookie. GetOverride prefers a response cookie set during this request over the incoming
 * one. Every member does nothing, or returns null, when there is no HTTP context with a handler.
 */
using System.Linq;
using System.Web;
using Autofac.AttributeExtensions;
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Portal.Helpers
{
	[SingleInstance(AsImplementedInterfaces = false)]
	public class SessionCookieOverrideProvider : IFeatureSwitchOverrideProvider
	{
		readonly IAvailableFeatureSwitches _availableSwitches;

		public SessionCookieOverrideProvider(IAvailableFeatureSwitches availableSwitches)
		{
			_availableSwitches = availableSwitches;
		}

		public void InitializeUserOverrides()
		{
			if (!IsContextAvailable)
			{
				return;
			}
			ResetOverrides();
			var queryString = HttpContext.Current.Request.QueryString;
			foreach (var @switch in _availableSwitches.AvailableSwitchesMap.Keys)
			{
				if (queryString[@switch] != null)
				{
					// The raw query value is stored without checking. GetOverride parses it later,
					// so a non-boolean value reads back as null.
					ResponseCookies[@switch].Value = queryString[@switch];
				}
			}
		}

		public bool? GetOverride(string key)
		{
			if (!IsContextAvailable)
			{
				return null;
			}
			var val = GetCookieValue(ResponseCookies, key);
			if (val == null)
			{
				val = GetCookieValue(RequestCookies, key);
			}
			return val;
		}

		public void Override(string key, bool value)
		{
			if (IsContextAvailable)
			{
				ResponseCookies[key].Value = value.ToString();
			}
		}

		public void ResetOverrides()
		{
			if (IsContextAvailable)
			{
				// Only switches that arrived as request cookies are blanked.
				foreach (var @switch in _availableSwitches.AvailableSwitchesMap.Keys.Where(IsOverridden))
				{
					ResponseCookies[@switch].Value = null;
					ResponseCookies[@switch].Expires = System.DateTime.MinValue;
				}
			}
		}

		static bool? GetCookieValue(HttpCookieCollection cookies, string key)
		{
			// Checks AllKeys before indexing, so a missing cookie returns null without going
			// through the collection's indexer.
			if (!cookies.AllKeys.Contains(key))
			{
				return null;
			}

			return bool.TryParse(cookies[key].Value, out var value) ? value : (bool?)null;
		}

		static bool IsOverridden(string option)
		{
			return RequestCookies.AllKeys.Contains(option);
		}

		static HttpCookieCollection RequestCookies => HttpContext.Current.Request.Cookies;

		static HttpCookieCollection ResponseCookies => HttpContext.Current.Response.Cookies;

		static bool IsContextAvailable => HttpContext.Current?.CurrentHandler != null;
	}
}
