/*
 * Turns a scorecard print model into one styled HTML fragment per page. The full model is rendered
 * once and measured at the page width. Those measurements drive both the column fitter and the
 * paginator. A stylesheet that fixes each measured column width is shared by every page, so
 * columns line up across pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using IStyleSheet = Pelvazo.Web.Core.StyleSheets.IStyleSheet;
using Less = Pelvazo.Web.Core.StyleSheets.Less;
using CustomStyleSheet = Pelvazo.Web.Core.StyleSheets.CustomStyleSheet;
using GarmeFen.Resources.Printing;
using Pelvazo.Text;
namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
	public class ScorecardFragmentFactory : IScorecardFragmentFactory
	{
		private IRazorViewRenderer printViewFactory;
		private IScorecardPaginator scorecardPaginator;
		private IResourceContentIdentifier resourceContentIdentifier;
		private IScorecardFragmentMeasurer fragmentMeasurer;
		private IScorecardColumnFitter columnFitter;
		
		public ScorecardFragmentFactory(IRazorViewRenderer printViewFactory, IScorecardPaginator scorecardPaginator, IResourceContentIdentifier resourceContentIdentifier, IScorecardFragmentMeasurer fragmentMeasurer, IScorecardColumnFitter columnFitter)
		{
			this.printViewFactory = printViewFactory;
			this.scorecardPaginator = scorecardPaginator;
			this.resourceContentIdentifier = resourceContentIdentifier;
			this.fragmentMeasurer = fragmentMeasurer;
			this.columnFitter = columnFitter;
		}

		private const string ScorecardPrintViewPath = "~/Views/Scorecard/ScorecardPrint.cshtml";
		
		public IEnumerable<IScriptedHtmlFragment> Create(IScorecardPrintModel model, Size<Pixels> pageSize, Pixels titleOffset)
		{
			// Measurements are taken on the model before fitting, and the same measurements then
			// feed both fitting and pagination.
			ScorecardMeasurement measurements = GetMeasurements(model, pageSize);
			model = columnFitter.FitColumns(model, measurements, pageSize.Width);
			// titleOffset comes from the caller; ScorecardHtmlPrinter passes the title height
			// modulo the page height.
			IEnumerable<IScorecardPrintModel> pages = scorecardPaginator.Paginate(model, measurements, pageSize.Height, titleOffset);
			// Built once and shared by every page fragment.
			IEnumerable<IStyleSheet> styles = CreateFixedWidthStyles(measurements).ToEnumerable();
			// The query is deferred: each page is rendered when the result is enumerated, and
			// rendered again on each new enumeration.
			return (from m in pages select printViewFactory.Render(m, ScorecardPrintViewPath) into html
			        select new ScriptedHtmlFragment(styles, html));
		}

		private ScorecardMeasurement GetMeasurements(IScorecardPrintModel model, Size<Pixels> pageSize)
		{
			// A bare fragment of the whole unpaginated scorecard, with no styles or scripts, used
			// only to measure column widths at this width.
			var pageOfThisWidth = new ScriptedHtmlFragment(Enumerable.Empty<IStyleSheet>(), PrintScriptBundles.None, Enumerable.Empty<Pelvazo.Web.Core.Scripts.IClientObjectBuilder>(), printViewFactory.Render(model, ScorecardPrintViewPath));
			return fragmentMeasurer.Measure(pageOfThisWidth, pageSize.Width);
		}

		private CustomStyleSheet CreateFixedWidthStyles(ScorecardMeasurement measurements)
		{
			// Builds one rule per measured column, scoped by the resource's class. Class c, column
			// key k and width 120 give ".c .scorecard-header.k { width: 120px; }", with the
			// doubled braces producing the literal braces.
			string body = (from kvp in measurements.ColumnWidths
			               select ".{0} .scorecard-header.{1} {{ width: {2}px; }}".FormatWith(resourceContentIdentifier.Class, kvp.Key, kvp.Value))
				.Join(Environment.NewLine);
			var less = new Less(body);
			return new CustomStyleSheet("ColumnWidths", less);
		}
	}
}
