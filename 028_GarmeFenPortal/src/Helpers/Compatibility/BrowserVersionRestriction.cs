/*
 * Each restriction checks one browser's minimum version. User agents of other browsers always
 * pass, and a matching browser passes only when a supported version is set and reached. Two
 * identical lists, one for the consumer view and one for the portal, combine these restrictions.
 */
using System.Collections.Generic;
using System.Web.Configuration;

namespace GarmeFen.Portal.Helpers.Compatibility
{
	public class BrowserVersionRestriction: IBrowserRestriction
	{
		public BrowserVersionRestriction(KnownBrowser browser, int? supportedVersion = null)
		{
			Browser = browser;
			SupportedVersion = supportedVersion;
		}

		public KnownBrowser Browser { get; }
		public int? SupportedVersion { get; }

		public bool IsValid(IUserAgent userAgent)
		{
			if (userAgent.Browser == Browser)
			{
				// A null SupportedVersion rejects the browser at every version, which is how
				// Internet Explorer is excluded in both lists; e.g. Chrome 59 fails against 60
				// while Chrome 60 passes.
				return SupportedVersion != null && userAgent.BrowserVersion >= SupportedVersion;
			}

			return true;
		}

		public static readonly IEnumerable<IBrowserRestriction> ConsumerView = new[]
		{
			// support edge 15 instead of 14, as edge 14 doesn't support file downloading
			new BrowserVersionRestriction(KnownBrowser.InternetExplorer),
			new BrowserVersionRestriction(KnownBrowser.Chrome, 60),
			new BrowserVersionRestriction(KnownBrowser.Edge, 15),
			new BrowserVersionRestriction(KnownBrowser.Safari, 5),
			new BrowserVersionRestriction(KnownBrowser.Firefox, 4)
		};

		public static readonly IEnumerable<IBrowserRestriction> Portal = new[]
		{
			// support edge 15 instead of 14, as edge 14 doesn't support file downloading
			new BrowserVersionRestriction(KnownBrowser.InternetExplorer),
			new BrowserVersionRestriction(KnownBrowser.Chrome, 60),
			new BrowserVersionRestriction(KnownBrowser.Edge, 15),
			new BrowserVersionRestriction(KnownBrowser.Safari, 5),
			new BrowserVersionRestriction(KnownBrowser.Firefox, 4)
		};
	}
}
