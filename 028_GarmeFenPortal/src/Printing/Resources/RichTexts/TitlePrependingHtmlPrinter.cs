/*
 * Wraps an HTML printer and puts a resource title in front of its output. It shrinks the inner
 * printer's page height by the title's share of a page and merges the title into the first page.
 */
using System.Linq;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Printers;
using Pelvazo.Collections;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.RichTexts
{
	public class TitlePrependingHtmlPrinter : IHtmlPrinter
	{
		private IHtmlPrinter htmlPrinter;
		private ITitleFragmentFactory titleFactory;
		
		public TitlePrependingHtmlPrinter(IHtmlPrinter htmlPrinter, ITitleFragmentFactory titleFactory)
		{
			this.htmlPrinter = htmlPrinter;
			this.titleFactory = titleFactory;
		}

		public IPrintableHtmlDocument Print(Size<Pixels> pageSize)
		{
			IMeasuredHtmlFragment titleFragment = titleFactory.Create(pageSize.Width);
			// This is the height the title fills on its last page: page height 1000 with a title
			// of 1300 gives 300, so the inner printer lays out pages of 700; a title of exactly
			// 1000 gives 0 and a full page. The reduced height applies to every page the inner
			// printer lays out, not only the first.
			Pixels remainingSpaceOnFirstPage = titleFragment.Height % pageSize.Height;
			var adjustedPageSize = new Size<Pixels>(pageSize.Width, pageSize.Height - remainingSpaceOnFirstPage);
			IPrintableHtmlDocument innerDocument = htmlPrinter.Print(adjustedPageSize);
			// The title and the inner first page become one combined fragment, and the remaining
			// pages follow unchanged. An inner document with no pages makes First throw.
			return new PrintableHtmlDocument(new CombinedScriptedHtmlFragment(new IScriptedHtmlFragment[] { titleFragment, innerDocument.AllPages.First() }).ToEnumerable<IScriptedHtmlFragment>()
				.Concat(innerDocument.AllPages.Skip(1)).ToList());
		}
	}
}
