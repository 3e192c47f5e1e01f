/*
 * Adds page alignment to paginated cell-set fragments. Each fragment with content is wrapped in an
 * alignment table whose classes encode the design's vertical and horizontal alignment. One extra
 * fragment that carries only style sheets is then appended. Its styles fix the alignment table to
 * the page size and, for center or right alignment, set a left offset for the table on each
 * non-empty pivot table page. Those offsets come from the design's PaginationInfo and PageOrder.
 */
namespace GarmeFen.Portal.Printing.Resources.CellSets {
	using GarmeFen.Portal.Printing.HtmlFragment;
	using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
	using GarmeFen.Resources.CellSets;
	using GarmeFen.Resources.Printing;
	using Pelvazo.Text;
	using Pelvazo.Web.Core.Scripts;
	using Pelvazo.Web.Core.StyleSheets;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class CellSetFragmentPageAligner : ICellSetFragmentPageAligner {
		private readonly CellSetPrintDesign printDesign;
		private readonly IWrappedHtmlFragmentFactory wrappedFragmentFactory;

		public CellSetFragmentPageAligner(CellSetPrintDesign printDesign, IWrappedHtmlFragmentFactory wrappedFragmentFactory) {
			this.printDesign = printDesign;
			this.wrappedFragmentFactory = wrappedFragmentFactory;
		}

		public IEnumerable<IScriptedHtmlFragment> AddPageAlignment(IEnumerable<IScriptedHtmlFragment> fragments, Size<Pixels> pageSize) {
			// The result is lazy: wrapping and building the style fragment happen only when the
			// sequence is enumerated, so the alignment and pagination values read are the ones
			// current at that time.
			return fragments.Select(WrapForAlignment)
				.Append(PrintDesignFragment(pageSize));
		}

		private IScriptedHtmlFragment PrintDesignFragment(Size<Pixels> pageSize) {
			var allStyles = new List<IStyleSheet> {
				PageSizeStyle(pageSize)
			};
			allStyles.AddRange(HorizontalAlignmentStyle(pageSize.Width));
			return new ScriptedHtmlFragment(allStyles, PrintScriptBundles.None, Enumerable.Empty<IClientObjectBuilder>(), string.Empty);
		}

		private IScriptedHtmlFragment WrapForAlignment(IScriptedHtmlFragment fragment) {
			// Fragments with null or empty contents pass through unwrapped and get no alignment
			// table.
			if(fragment.Contents.IsNullOrEmpty())
				return fragment;
			return wrappedFragmentFactory.Create(fragment, "alignment-cell", "alignment-table " + VerticalAlignmentClass + " " + HorizontalAlignmentClass);
		}

		private string VerticalAlignmentClass => "vertical-" + printDesign.VerticalAlignment.ToString().ToLowerInvariant() + "-align";
		/// <summary>
		/// The enum name is lowercased into the class name, so Center gives
		/// "horizontal-center-align". The same string is the selector prefix in
		/// AbsoluteLeftPosition, which lets the per-page offset rules match the wrapped tables.
		/// </summary>
		private string HorizontalAlignmentClass => "horizontal-" + printDesign.HorizontalAlignment.ToString().ToLowerInvariant() + "-align";

		private IStyleSheet PageSizeStyle(Size<Pixels> pageSize)  {
			// Doubled braces are literal braces in the interpolated string. For an 800 by 1000
			// page this gives ".alignment-table { width: 800px; height: 1000px; }" and pins the
			// cell's minimum, maximum and actual width to 800px.
			var styles = $".alignment-table {{ width: {pageSize.Width.IntValue}px; height: {pageSize.Height.IntValue}px; }} .alignment-cell {{ min-width: {pageSize.Width.IntValue}px; max-width: {pageSize.Width.IntValue}px; width: {pageSize.Width.IntValue}px; }}";
			return new CustomStyleSheet("PageSize", new Less(styles));
		}

		private IEnumerable<IStyleSheet> HorizontalAlignmentStyle(Pixels pageWidth) {
			// Any alignment other than Center or Right yields no style sheet, so the tables keep
			// their default position.
			if(printDesign.HorizontalAlignment == PageAlignment.Center) {
				var style = BuildHorizontalAlignmentCss(CenterAlignOffset, pageWidth);
				yield return new CustomStyleSheet("HorizontalAlignment", new Less(style));
			}
			else if(printDesign.HorizontalAlignment == PageAlignment.Right) {
				var style = BuildHorizontalAlignmentCss(RightAlignOffset, pageWidth);
				yield return new CustomStyleSheet("HorizontalAlignment", new Less(style));
			}
		}
		private string BuildHorizontalAlignmentCss(Func<Pixels, Pixels, Pixels> getOffset, Pixels pageWidth) {
			var alignmentClass = HorizontalAlignmentClass;
			// Writes one rule for each non-empty page in the design's page order and joins them
			// with no separator. Each page's offset is computed from the width its columns use.
			return printDesign.PaginationInfo.NonEmptyPages(printDesign.PageOrder)
				.Select(pivotTablePage => AbsoluteLeftPosition(alignmentClass, pivotTablePage.Index, getOffset(pivotTablePage.Columns.SpaceUsed, pageWidth)))
				.Join(string.Empty);
		}

		private string AbsoluteLeftPosition(string alignmentClass, int pageIndex, Pixels offset) {
			// With class "horizontal-center-align", page index 2 and an offset of 150, this gives
			// ".horizontal-center-align .pivot-table-page2 table.pt { left: 150px; }".
			return "." + alignmentClass + " .pivot-table-page" + pageIndex.ToPlainString() +  " table.pt { left: " + offset.IntValue.ToPlainString() + "px; }";
		}

		private Pixels RightAlignOffset(Pixels tableWidth, Pixels pageWidth) {
			return pageWidth - tableWidth;
		}
		private Pixels CenterAlignOffset(Pixels tableWidth, Pixels pageWidth) {
			// A 600 px table on an 800 px page gets (800 - 600) / 2 = 100 px here and 200 px from
			// RightAlignOffset. A table wider than the page gets a negative offset.
			return (pageWidth - tableWidth) / 2f;
		}
	}
}
