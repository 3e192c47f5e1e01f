/*
 * Wraps parsed browser information behind IUserAgent, exposing browser, version, feature checks
 * and a mobile flag. Current builds an agent from the live HTTP request through UserAgentFactory.
 * When there is no request it falls back to the shared Unknown agent, which has all features and
 * version 0.
 */
using System.Linq;
using System.Web;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.Compatibility
{
	public class UserAgent: IUserAgent
	{
		private BrowserInformation _browserInformation;
		public static readonly IUserAgent Unknown = new UserAgent(new BrowserInformation(KnownBrowser.Unknown, BrowserFeatures.All, 0));

		public UserAgent(BrowserInformation browserInformation)
		{
			_browserInformation = browserInformation;
		}

		public static IUserAgent Current
			=> HttpContext.Current == null
				? Unknown
				: new UserAgentFactory(
					new Request(new HttpRequestWrapper(
						HttpContext.Current.Request))).Create();

		public KnownBrowser Browser => _browserInformation.Browser;

		public int BrowserVersion => _browserInformation.Version;

		public bool Supports(BrowserFeatures feature)
			=> _browserInformation.Features.HasFlag(feature);

		public override string ToString()
			=> Browser.ToString() + BrowserVersion.ToPlainString();

		public bool IsMobile
		{
			get
			{
				// Only these four browsers count as mobile; IosApp is included while plain Safari
				// is not.
				switch (_browserInformation.Browser)
				{
					case KnownBrowser.IosApp:
					case KnownBrowser.MobileSafari:
					case KnownBrowser.MobileAndroidChrome:
					case KnownBrowser.MobileIosChrome:
						return true;
				}

				return false;
			}
		}
	}
}
