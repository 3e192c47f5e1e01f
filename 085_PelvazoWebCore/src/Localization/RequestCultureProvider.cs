/*
 * Takes cultures from the request's browser language list, in the order the request gives them.
 * Each entry is cut at its first ';' to drop the quality weight, then parsed. Names that are not
 * known cultures are logged and skipped. The content culture is the first entry that can be
 * matched to a supported application culture, or the raw first entry when the unsupported-cultures
 * switch is enabled. Formatting and cube culture use the first parsed entry as it is.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Settings;
using IApplicationCultures = GarmeFen.Core.Cultures.IApplicationCultures;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Localization
{
	public class RequestCultureProvider : IMightProvideCultureInfo
	{
		private readonly IRequest _request;
		private readonly IApplicationCultures _applicationCultures;

		public RequestCultureProvider(IRequest request, IApplicationCultures applicationCultures)
		{
			_request = request;
			_applicationCultures = applicationCultures;
		}

		public Maybe<CultureInfo> ContentCulture => GetNearestSupportedBrowserCulture();

		public Maybe<CultureInfo> FormattingCulture => GetBrowserCulture();

		public Maybe<CultureInfo> CubeCulture => GetBrowserCulture();

		private Maybe<CultureInfo> GetBrowserCulture()
		{
			return GetBrowserCultures().FirstOrNone();
		}

		private Maybe<CultureInfo> GetNearestSupportedBrowserCulture()
		{
			// The switch is read for each element. If the nearest-culture lookup gives an entry
			// that the filter removes, the next browser language is tried.
			Maybe<CultureInfo> maybe = GetBrowserCultures()
				.Select<CultureInfo, CultureInfo> ((CultureInfo c) =>
					WebCoreSwitch.UnsupportedContentCultures.Enabled 
					? c 
					: _applicationCultures.FindNearestSupportedCulture(c)
				)
				.NotDefaultOrEmpty<CultureInfo>()
				.FirstOrNone<CultureInfo>();
			return maybe;
		}

		private IEnumerable<CultureInfo> GetBrowserCultures()
		{
			IEnumerable<string> userLanguages = _request.UserLanguages;
			// A null language list makes n null, so an empty sequence is returned. Null results
			// from unparseable names are filtered out here.
			var n = userLanguages?.Select(GetCultureInfo).NotDefaultOrEmpty();
			return n ?? Enumerable.Empty<CultureInfo>();
		}
		private static CultureInfo GetCultureInfo(string browserLanguage)
		{
			try
			{
				// For example, "en-US;q=0.8" becomes "en-US". An entry without ';' such as "fr" is
				// used whole.
				return CultureInfo.GetCultureInfo(browserLanguage.Split(";")[0]);
			}
			catch (CultureNotFoundException ex)
			{
				Log.Information(ex.Message);
				return null;
			}
		}
	}
}
