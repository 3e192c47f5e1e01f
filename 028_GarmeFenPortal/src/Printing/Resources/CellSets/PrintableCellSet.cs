/*
 * Holds the fragments and the single global style sheet that a cell-set fragment factory produces
 * for printing.
 */
namespace GarmeFen.Portal.Printing.Resources.CellSets {
	using GarmeFen.Portal.Printing.HtmlFragment;
	using Pelvazo.Web.Core.StyleSheets;
	using System.Collections.Generic;

	public class PrintableCellSet {
		public IEnumerable<IMeasuredHtmlFragment> Fragments { get; set; }
		public IStyleSheet GlobalStyle { get; set; }
	}
}
