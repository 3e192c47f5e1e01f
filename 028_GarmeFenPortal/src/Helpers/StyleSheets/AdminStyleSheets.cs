using System.Linq;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Collections;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	public class AdminStyleSheets : FilteredStyleSheetsWhitelist
	{
		//Examples of file names:
		//Common
		//Desktop.Admin
		//RichTooltip
		//Desktop.WebFarmManagement
		//Spinner
		//LoadingOverlaySpinner
		//Desktop.Admin
		//Desktop.Administration
		//Desktop.DashboardDesigner
		//Desktop.DeliveryManagement
		//Desktop.EndReportHistory
		//Desktop.ErrorManagement
		//Desktop.FeatureManagement
		//Desktop.HeapSummary.Desktop.LogManagement
		//Desktop.PerformanceMonitor
		//Desktop.ReportDesigner
		//Desktop.ResultSetTypes
		//Desktop.SessionManagement
		//Desktop.SettingsManagement
		//Desktop.Tooltips
		//Desktop.UserAccess
		//System.JobManagement
		//System.ServiceManager
		//System.ServiceManagement
		//Desktop.Analysis.AnalysisDesigner
		//StoreItemExplorer.Embed
		//Icon
		private readonly string[] _whitelist = new[]
		{
			".Web.Core.",
			".Initialization.",
			"Styles.Common",
			"Styles.RichTooltip",
			"Styles.Desktop.WebFarmManagement",
			//While there are many other forms of loading mechanisms besides this, past experience shows that developers can easily forget to include this particular stylesheet, because it a widgets and does not take up the page.
			"Styles.Spinner",
			"Styles.LoadingOverlaySpinner",
			"Styles.Admin.",
			"Styles.Icon",
			"Styles.Desktop.AuthenticationConfiguration",
			ThemeComponentsStyleSheetBuilder.StyleSheetId,
			//Not necessary, but is really small, and if a page is admin-related, it is likely that it will use this.
			AllImageClassesStyleSheetBuilder.StyleSheetId,
			FeatureSwitchesStyleSheetBuilder.StyleSheetId,
		};

		private readonly string[] _blacklist = new[]
		{
			".External.",
			".Consumer.",
			".Legacy.",
			".Print.",
			".Upgrade."
		};

		public AdminStyleSheets(AllStyleSheets allStyleSheets, IStyleSheetSorter styleSheetSorter)
			: base(allStyleSheets, styleSheetSorter)
		{ }

		/// <summary>
		/// A sheet must match some whitelist fragment and no blacklist fragment, so ".Admin." under
		/// ".Consumer." is still excluded.
		/// </summary>
		protected override bool IsInWhitelist(IStyleSheet styleSheet)
		{
			// Matching is a plain substring test with case sensitivity, so fragment dots matter:
			// ".Print." does not exclude "Styles.Printing".
			return _whitelist.Any(styleSheet.Id.Contains) &&
				_blacklist.None(styleSheet.Id.Contains);
		}
	}
}
