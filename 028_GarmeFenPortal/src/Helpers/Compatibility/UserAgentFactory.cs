/*
 * Turns a request's user agent string into an IUserAgent by trying an ordered list of parsers and
 * taking the first non-null result. It caches the outcome per distinct string in a static
 * dictionary shared by all factory instances.
 */
using System.Collections.Concurrent;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.Compatibility
{
	public class UserAgentFactory
	{
		public UserAgentFactory(IRequest request)
		{
			_request = request;
		}

		private readonly IRequest _request;
		private static readonly ConcurrentDictionary<string, IUserAgent> KnownUserAgents = new();

		/// <summary>
		/// Order matters: specific parsers come first, since e.g. an Android Chrome string also
		/// contains Android, which the generic Chrome pattern would claim. The last pattern "."
		/// matches any non-empty string.
		/// </summary>
		private static readonly IUserAgentParser[] UserAgentParsers =
		{
			new InternetExplorerUserAgentParser(),
			new EdgeUserAgentParser(),
			new MobileAndroidChromeUserAgentParser(),
			new MobileIOSChromeUserAgentParser(),
			new CustomUserAgentParser(KnownBrowser.Chrome, "Chrome|Chromium|Android|chromeframe", BrowserFeatures.All),
			new MobileSafariUserAgentParser(),
			new CustomUserAgentParser(KnownBrowser.IosApp, "(iPhone|iPad)", BrowserFeatures.Minimal),
			new CustomUserAgentParser(KnownBrowser.Safari, "Safari", BrowserFeatures.All),
			new CustomUserAgentParser(KnownBrowser.Firefox, "Firefox", BrowserFeatures.All),
			new CustomUserAgentParser(KnownBrowser.UnknownWebKit, "WebKit", BrowserFeatures.All),
			new CustomUserAgentParser(KnownBrowser.Unknown, ".", BrowserFeatures.All)
		};

		public IUserAgent Create()
		{
			// Empty or missing user agents bypass the cache and get the shared Unknown agent.
			if (!_request.UserAgent.IsNotEmpty())
			{
				return UserAgent.Unknown;
			}

			// Under contention GetOrAdd may parse the same string more than once, but only one
			// result is stored and returned.
			return KnownUserAgents.GetOrAdd(_request.UserAgent, Create);
		}

		private static IUserAgent Create(
			string userAgent)
		{
			return new UserAgent(
				UserAgentParsers.Select(p => p.Parse(userAgent)).NotNull()
				.FirstOrDefault());
		}
	}
}
