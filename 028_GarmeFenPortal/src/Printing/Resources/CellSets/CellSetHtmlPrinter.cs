/*
 * Prints a cell set as an HTML document for a given page size. The fragment factory builds the
 * measured fragments and the paginator splits them by page height. The aligner then wraps them and
 * appends the alignment styles. The resulting document is wrapped with the cell set's global
 * style.
 */
namespace GarmeFen.Portal.Printing.Resources.CellSets {
	using GarmeFen.Portal.Printing.HtmlFragment;
	using GarmeFen.Portal.Printing.Printers;
	using GarmeFen.Resources.Printing;
	using System.Linq;

	public class CellSetHtmlPrinter : IHtmlPrinter {
		private readonly ICellSetFragmentFactory fragmentFactory;
		private readonly ICellSetFragmentPageAligner pageAligner;
		private readonly IHtmlFragmentPaginator paginator;

		public CellSetHtmlPrinter(ICellSetFragmentFactory fragmentFactory, ICellSetFragmentPageAligner pageAligner, IHtmlFragmentPaginator paginator) {
			this.fragmentFactory = fragmentFactory;
			this.pageAligner = pageAligner;
			this.paginator = paginator;
		}

		public IPrintableHtmlDocument Print(Size<Pixels> pageSize) {
			var cellSet = fragmentFactory.Create(pageSize);
			var paginatedFragments = paginator.Paginate(cellSet.Fragments.ToList(), pageSize.Height);
			var alignedFragments = pageAligner.AddPageAlignment(paginatedFragments, pageSize);
			var alignedDocument = new PrintableHtmlDocument(alignedFragments.ToList());
			return new GloballyStyledDocument(alignedDocument, cellSet.GlobalStyle);
		}
	}
}
