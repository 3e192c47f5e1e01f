/*
 * Reads a feature switch override from the current request's query string, so ?key=true or
 * ?key=False applies to that request only. Any other value, or no HTTP context with a handler,
 * gives null. The write and reset methods do nothing.
 */
using System.Web;
using Autofac.AttributeExtensions;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Portal.Helpers
{
	[SingleInstance(AsImplementedInterfaces = false)]
	public class RequestOverrideProvider : IFeatureSwitchOverrideProvider
	{
		public void InitializeUserOverrides()
		{
		}

		public void Override(string key, bool value)
		{
		}

		public void ResetOverrides()
		{
		}

		public bool? GetOverride(string key)
		{
			return IsContextAvailable && bool.TryParse(HttpContext.Current.Request.QueryString[key], out var parsedOverride) ? parsedOverride : (bool?)null;
		}

		static bool IsContextAvailable => HttpContext.Current?.CurrentHandler != null;
	}
}
