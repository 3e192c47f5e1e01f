/*
 * Lays out a pivot table as a paged print document. Print measures the printable cell range, fits
 * the print design to the page, renders only the footnotes to learn which cells are annotated, and
 * writes per-page footnote offsets into the print design's pagination info. It then renders each
 * non-empty page as its own wrapped fragment of fixed height, plus a stylesheet holding the
 * measured sizes. The pagination info is shared state: fitting runs first, and the offsets are
 * replaced before the page list is read from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.Resources.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    public class PivotTableDocumentFactory : IPivotTableDocumentFactory
    {
        /// <summary>
        /// CSS class placed on every page container; WrapPivotTable adds a per-page class after it.
        /// </summary>
        public const string PivotTableContainerClass = "pivot-table-container";
        private readonly IFootnoteOffsetFactory _footnoteOffsetFactory;
        private readonly CellSetPrintDesign _printDesign;
        private readonly IScaledPivotTableFragmentFactory _pivotTableHtmlFragmentFactory;
        private readonly IPrintDesignPageFitterFactory _pageFitterFactory;
        private readonly IPivotTableMeasurer _measurer;
        private readonly IWrappedHtmlFragmentFactory _wrappedFragmentFactory;
        private readonly IPivotTableDimensionsStyleBuilder _dimensionsStyleBuilder;

        /// <summary>
        /// Every dependency is required; a null one throws ArgumentNullException at construction
        /// instead of failing later inside Print.
        /// </summary>
        public PivotTableDocumentFactory(CellSetPrintDesign printDesign, IScaledPivotTableFragmentFactory pivotTableHtmlFragmentFactory, IPrintDesignPageFitterFactory pageFitterFactory, IFootnoteOffsetFactory footnoteOffsetFactory, IPivotTableMeasurer measurer, IWrappedHtmlFragmentFactory wrappedFragmentFactory, IPivotTableDimensionsStyleBuilder dimensionsStyleBuilder)
        {
            if (printDesign == null) throw new ArgumentNullException("printDesign");
            if (pivotTableHtmlFragmentFactory == null) throw new ArgumentNullException("pivotTableHtmlFragmentFactory");
            if (pageFitterFactory == null) throw new ArgumentNullException("pageFitterFactory");
            if (footnoteOffsetFactory == null) throw new ArgumentNullException("footnoteOffsetFactory");
            if (measurer == null) throw new ArgumentNullException("measurer");
            if (wrappedFragmentFactory == null) throw new ArgumentNullException("wrappedFragmentFactory");
            if (dimensionsStyleBuilder == null) throw new ArgumentNullException("dimensionsStyleBuilder");

            _printDesign = printDesign;
            _pivotTableHtmlFragmentFactory = pivotTableHtmlFragmentFactory;
            _pageFitterFactory = pageFitterFactory;
            _footnoteOffsetFactory = footnoteOffsetFactory;
            _measurer = measurer;
            _wrappedFragmentFactory = wrappedFragmentFactory;
            _dimensionsStyleBuilder = dimensionsStyleBuilder;
        }

        public PrintablePivotTableHtmlDocument Print(Size<Pixels> pageSize, Pixels firstPageVerticalOffset)
        {
            var columnRange = _printDesign.ColumnPaginationInfo.PrintableCells;
            var rowRange = _printDesign.RowPaginationInfo.PrintableCells;
            var pagingRectangle = new PagingRectangle(columnRange, rowRange);

            // Dimensions are measured once over the printable rows and columns and reused both for
            // page fitting and for the fixed-size stylesheet.
            var dimensions = _measurer.GetDimensions(1, rowRange, columnRange);
            var pageFitter = _pageFitterFactory.Create(pageSize, firstPageVerticalOffset, dimensions);
            // Runs with CancellationToken.None, so it cannot be cancelled here; it comes before
            // the print design's pagination info, page order and scale are read below.
            pageFitter.FitPrintDesignToPage(CancellationToken.None);

            // Footnotes are rendered once over the whole printable rectangle at the page width;
            // their annotations feed the offset calculation and the fragment itself goes into the
            // document.
            var footnotes = _pivotTableHtmlFragmentFactory.CreateFootnotesOnly(pageSize.Width, pagingRectangle);
            // ReplaceWith swaps in the new offsets, one per row/column page pair in
            // FootnoteOffsetFactory's order.
            _printDesign.PaginationInfo.FootnoteOffsets.ReplaceWith(_footnoteOffsetFactory.Create(footnotes.Annotations));
            var pages = _printDesign.PaginationInfo.NonEmptyPages(_printDesign.PageOrder).ToList();

            // With no non-empty pages the shared Empty document is returned and no dimension
            // stylesheet is built.
            if (!pages.Any())
            {
                return PrintablePivotTableHtmlDocument.Empty;
            }

            return BuildDocument(pages, footnotes, dimensions);
        }

        private PrintablePivotTableHtmlDocument BuildDocument(IEnumerable<PivotTablePage> pages, FootnotesFragment footnotes, PivotTableDimensions dimensions)
        {
            // Select is lazy; the document's constructor calls ToList, so each page is rendered
            // once, there.
            var pagesContent = pages.Select(CreatePageFragment);
            var dimensionsStyles = _dimensionsStyleBuilder.Build(dimensions);
            return new PrintablePivotTableHtmlDocument(pagesContent, footnotes, dimensionsStyles);
        }

        private IMeasuredHtmlFragment CreatePageFragment(PivotTablePage pivotTablePage)
        {
            var pagingRectangle = new PagingRectangle(pivotTablePage.Columns.Cells, pivotTablePage.Rows.Cells);
            // Each page is rendered with its own cell rectangle, its FootnoteOffset and the print
            // design's current Scale.
            var pivotTableFragment = _pivotTableHtmlFragmentFactory.CreateFragmentForSinglePage(pagingRectangle, pivotTablePage.FootnoteOffset, _printDesign.Scale, pivotTablePage);
            return WrapPivotTable(pivotTableFragment, pivotTablePage.Index);
        }

        private IMeasuredHtmlFragment WrapPivotTable(IMeasuredHtmlFragment fragment, int pageIndex)
        {
            // Page 3 gets the classes 'pivot-table-container pivot-table-page3'; the inline height
            // pins the container to the fragment's measured height, which the wrapper also
            // reports.
            var containerClass = PivotTableContainerClass + " pivot-table-page" + pageIndex.ToPlainString();
            var containerStyle = $"height: {fragment.Height.Value.ToPlainString()}px;";
            return new PremeasuredHtmlFragment(_wrappedFragmentFactory.CreateWithInlineStyle(fragment, containerClass, containerStyle), fragment.Height);
        }
    }
}
