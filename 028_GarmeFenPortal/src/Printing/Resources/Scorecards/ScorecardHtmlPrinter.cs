/*
 * Prints a scorecard resource as HTML pages with its title on top. The print model and title
 * fragment are built first. The scorecard is then split into pages using the title's height on its
 * last page as an offset, and finally the title is merged into the first page.
 */
using System.Linq;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Portal.Printing.Resources.RichTexts;
using Pelvazo.Collections;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
	public class ScorecardHtmlPrinter : IHtmlPrinter
	{
		private IScorecardPrintModelFactory modelFactory;
		private ITitleFragmentFactory titleFragmentFactory;
		private IScorecardFragmentFactory fragmentFactory;
		
		public ScorecardHtmlPrinter(IScorecardPrintModelFactory modelFactory, ITitleFragmentFactory titleFragmentFactory, IScorecardFragmentFactory fragmentFactory)
		{
			this.modelFactory = modelFactory;
			this.titleFragmentFactory = titleFragmentFactory;
			this.fragmentFactory = fragmentFactory;
		}

		public IPrintableHtmlDocument Print(Size<Pixels> pageSize)
		{
			IScorecardPrintModel samplePrintModel = modelFactory.Create();
			var title = titleFragmentFactory.Create(pageSize.Width);
			// The offset is the title height modulo the page height: page height 1000 with a title
			// of 1300 gives 300. Unlike TitlePrependingHtmlPrinter, this keeps the page size whole
			// and passes the offset to the paginator instead. ToList makes the deferred page
			// rendering run once.
			var pages = fragmentFactory.Create(samplePrintModel, pageSize, title.Height % pageSize.Height).ToList();
			return PrependTitle(title, pages);
		}
		
		private static PrintableHtmlDocument PrependTitle(IMeasuredHtmlFragment title, System.Collections.Generic.List<IScriptedHtmlFragment> fragments)
		{
			// The first page fragment is combined with the title, and later pages pass through
			// unchanged. An empty page list makes First throw.
			return new PrintableHtmlDocument(
				new CombinedScriptedHtmlFragment(new IScriptedHtmlFragment[] { title, fragments.First() }).ToEnumerable<IScriptedHtmlFragment>()
					.Concat(fragments.Skip(1))
					.ToList());
		}
	}
}
