/*
 * Immutable record of a detected browser, its supported feature flags and its major version,
 * produced by the user agent parsers and wrapped by UserAgent.
 */
namespace GarmeFen.Portal.Helpers.Compatibility
{
	public class BrowserInformation
	{
		private KnownBrowser _browser;
		private BrowserFeatures _features;
		private int _version;

		public BrowserInformation(KnownBrowser browser, BrowserFeatures features, int version)
		{
			_browser = browser;
			_features = features;
			_version = version;
		}

		public KnownBrowser Browser => _browser;

		public BrowserFeatures Features => _features;

		public int Version => _version;
	}
}
