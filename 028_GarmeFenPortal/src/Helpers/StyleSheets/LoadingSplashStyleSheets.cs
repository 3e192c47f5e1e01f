/*
 * Selects the few sheets the loading splash needs: any sheet whose id contains one of five
 * substrings, with no blacklist, ordered by the base class.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	public class LoadingSplashStyleSheets : FilteredStyleSheetsWhitelist
	{
		private readonly string[] _whitelist = new[]
		{
			".Web.Core.Styles.layers",
			".Web.Core.Styles.globals",
			".Web.Core.Styles.flexbox",
			"Portal.Styles.LoadingOverlaySpinner",
			"Portal.Styles.Spinner"
		};

		public LoadingSplashStyleSheets(AllStyleSheets allStyleSheets, IStyleSheetSorter styleSheetSorter)
			: base(allStyleSheets, styleSheetSorter)
		{}

		protected override bool IsInWhitelist(IStyleSheet styleSheet)
		{
			return _whitelist.Any(styleSheet.Id.Contains);
		}
	}
}
