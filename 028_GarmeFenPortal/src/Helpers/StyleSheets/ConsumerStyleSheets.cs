using System.Collections.Generic;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	/// <summary>
	/// Starts from every sheet and drops any whose id contains a blacklist fragment; nothing is
	/// whitelisted.
	/// </summary>
	public class ConsumerStyleSheets : FilteredStyleSheets
	{
		//Examples of file names:
		//ConsumerTheme.Common.Common.
		//ConsumerTheme.Consumer.AccessDenied
		//ConsumerTheme.Consumer.Analysis.Calendar.AnalysisCalendar
		//ConsumerTheme.Consumer.Analysis.Calendar.AnalysisCalendarView
		//ConsumerTheme.Consumer.Analysis.Calendar.AnalysisEvents
		//ConsumerTheme.Consumer.Analysis.Calendar.AnalysisMonthView
		//ConsumerTheme.Consumer.Analysis.Calendar.AnalysisNoContentMessage
		//ConsumerTheme.Consumer.Analysis.Calendar.AnalysisPrintSingleDate
		//ConsumerTheme.Consumer.Analysis.Calendar.AnalysisWeekView
		//ConsumerTheme.Consumer.Analysis.ChartEventMenu
		//ConsumerTheme.Consumer.Analysis.ContentArea
		//ConsumerTheme.Consumer.Analysis.CrosstabEventMenu
		//ConsumerTheme.Consumer.Analysis.Header
		//ConsumerTheme.Consumer.Analysis.Navigation
		//ConsumerTheme.Consumer.Analysis.NoContent
		//ConsumerTheme.Consumer.Browse
		//ConsumerTheme.Consumer.Common
		//ConsumerTheme.Consumer.ConsumerGroup
		//ConsumerTheme.Consumer.ControlPanel
		//ConsumerTheme.Consumer.Dashboard.DashboardSettings
		//ConsumerTheme.Consumer.Dashboard.DashboardSettingsListItem
		//ConsumerTheme.Consumer.Desktop.LoginHistory.LoginHistory
		//ConsumerTheme.Consumer.Desktop.SideMenu
		//ConsumerTheme.Consumer.DocumentationGroup
		//ConsumerTheme.Consumer.EventMenu
		//ConsumerTheme.Consumer.Gallery
		//ConsumerTheme.Consumer.GalleryListGroup
		//ConsumerTheme.Consumer.GalleryListItem
		//ConsumerTheme.Consumer.Header
		//ConsumerTheme.Consumer.HeaderPicker
		//ConsumerTheme.Consumer.Home
		//ConsumerTheme.Consumer.Login
		//ConsumerTheme.Consumer.LogoutPage
		//ConsumerTheme.Consumer.MessageWindow
		//ConsumerTheme.Consumer.Navigation
		//ConsumerTheme.Consumer.OverlayControl
		//ConsumerTheme.Consumer.OverlayWindow
		//ConsumerTheme.Consumer.PageStateExceeded
		//ConsumerTheme.Consumer.PanelFilters
		//ConsumerTheme.Consumer.ProgressOverlay
		//ConsumerTheme.Consumer.ResourceListItem.ResourceListGroup
		//ConsumerTheme.Consumer.ResourceStyles.Chart
		//ConsumerTheme.Consumer.ResourceStyles.Gauge
		//ConsumerTheme.Consumer.ResourceStyles.Indicators
		//ConsumerTheme.Consumer.ResourceStyles.Level
		//ConsumerTheme.Consumer.SearchBar
		//ConsumerTheme.Consumer.SearchBarDropdown
		//ConsumerTheme.Consumer.SearchResultListGroup
		//ConsumerTheme.Consumer.SearchResultListItem
		//ConsumerTheme.Consumer.SelectedItemsFilter
		//ConsumerTheme.Consumer.SideMenu
		//ConsumerTheme.Consumer.SimpleEventMenu
		//ConsumerTheme.Consumer.UserAgentError
		//ConsumerTheme.Analysis.Calendar.AnalysisCalendarHeader
		//ConsumerTheme.Print.Analysis.AnalysisCalendar
		//ConsumerTheme.Analysis.Calendar.Mask
		//ConsumerTheme.Analysis.Calendar.ToggleButton
		//ConsumerTheme.Analysis.Chart
		//ConsumerTheme.Analysis.Chart.DrawingLayer
		//ConsumerTheme.Analysis.Chart.Threshold.Threshold
		//ConsumerTheme.Analysis.Chart.Zoom
		//ConsumerTheme.Analysis.CrosstabTable
		//ConsumerTheme.Analysis.CrosstabTable.DelegatingHorizontalScrollbar
		//ConsumerTheme.Analysis.CrosstabTable.DelegatingHorizontalScrollbar.HorizontalScrollChanned
		//ConsumerTheme.Analysis.CrosstabTable.DelegatingHorizontalScrollbar.StickyHorizontalScrollbar
		//ConsumerTheme.Analysis.CrosstabTable.Filter
		//ConsumerTheme.Analysis.CrosstabTable.PerformanceRange
		//Analysis.Filters.RangeSlider
		//ConsumerTheme.Analysis.Filters.RangeSlider.Slider
		//ConsumerTheme.Common.Benchmarks
		//ConsumerTheme.Common.Callout
		//ConsumerTheme.Common.CheckMenu
		//ConsumerTheme.Common.CheckMenu.MobileCheckMenu
		//ConsumerTheme.Common.DateFilter.FullCalendar
		//ConsumerTheme.Common.DateFilter.Grid
		//ConsumerTheme.Common.DateFilter.IntervalPanel
		//ConsumerTheme.Common.DateFilter.MonthView
		//ConsumerTheme.Common.DateFilter.NavButtons
		//ConsumerTheme.Common.DateFilter.Undefined
		//ConsumerTheme.Common.DropDown.ExplorerTextBoxWithDropDown
		//ConsumerTheme.Common.DropDown.Select
		//ConsumerTheme.Common.EditableLabel
		//ConsumerTheme.Common.EditableText
		//ConsumerTheme.Common.Filters.DropDownFilter
		//ConsumerTheme.Common.Filters.Factory
		//ConsumerTheme.Common.Filters.NavigationButtons
		//ConsumerTheme.Common.Filters.PromptFilter
		//ConsumerTheme.Common.Filters.PromptOption
		//ConsumerTheme.Common.Filters.TreePanelFilter
		//ConsumerTheme.Common.Gauge.GaugeView
		//ConsumerTheme.Common.Gauge.MinMaxLabels
		//ConsumerTheme.Common.Indicators.Indicators
		//ConsumerTheme.Common.Level
		//ConsumerTheme.Common.ProgressBars.LinearProgressBar
		//ConsumerTheme.Common.ProgressBars.SemiCircularProgressBar
		//ConsumerTheme.Common.Spark
		//ConsumerTheme.Common.Spinner
		//ConsumerTheme.Common.TextBox
		//ConsumerTheme.Web.Core.Styles.globals
		//ConsumerTheme.Web.Core.Styles.IconSizes
		//ConsumerTheme.Web.Core.Styles.layers
		//ConsumerTheme.Web.Core.Styles.ui
		//ConsumerTheme.Web.Core.Styles.ui-form
		//ConsumerTheme.Web.Core.Styles.content
		private readonly string[] _blacklist = new[]
		{
			".External.",
			".Desktop.",
			".Admin.",
			".Legacy.",
			".Print.",
			".Upgrade.",
			".Consumer.ResourceStyles.",
			"Styles.CheckBox",//This stylesheet uses some custom theme variables that don't exist in the "Consumer" theme, so we exclude it there.
			"Styles.Pager",//Don't use the paginator on consumer site presently
			AllImageClassesStyleSheetBuilder.StyleSheetId
		};

		public ConsumerStyleSheets(AllStyleSheets allStyleSheets, IStyleSheetSorter styleSheetSorter)
			: base(allStyleSheets, styleSheetSorter)
		{ }

		/// <summary>
		/// Fragments are matched as substrings of the sheet id, so ".Consumer.ResourceStyles."
		/// drops only the ResourceStyles sheets and keeps the rest of ".Consumer.".
		/// "Styles.CheckBox" and "Styles.Pager" have no leading dot and so also match any id that
		/// contains them, such as a longer name that starts with the same text. The image classes
		/// sheet is excluded here by its builder's id.
		/// </summary>
		protected override IEnumerable<string> Blacklist
		{
			get { return _blacklist; }
		}
	}
}
