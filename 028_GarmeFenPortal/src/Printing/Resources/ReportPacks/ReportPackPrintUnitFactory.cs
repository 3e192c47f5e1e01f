/*
 * Converts report pack items into print units one at a time while carrying state across calls.
 * That state is the current section from the last section break, the page settings from the last
 * resource, and whether pages count toward page numbering. Callers must feed items in pack order,
 * since each unit is built from whatever earlier items left behind. Repeat contexts are fetched
 * from the repeat factory once and reused for every repeating unit.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using GarmeFen.Resources.ReportPacks;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class ReportPackPrintUnitFactory : IReportPackPrintUnitFactory
    {
        IPrintUnitFactory _printUnitFactory;
        IRepeatByContextFactory _repeatByContextFactory;
        IPrintPageInfoProvider _printPageInfoProvider;
        ReportPack _reportPack;

        IPrintPageInfo _currentPageInfo;
        ISection _currentSection;
        bool _includeInPageNumbering;

        IEnumerable<IRepeatByContext> _reportSlicerContexts;

        /// <summary>
        /// Non-repeating units print exactly once, through this one-element list.
        /// </summary>
        static readonly IReadOnlyList<IRepeatByContext> NullRepeatByContexts = new NullRepeatByContext().ToEnumerable();

        public ReportPackPrintUnitFactory(IPrintUnitFactory printUnitFactory, IRepeatByContextFactory repeatByContextFactory, IPrintPageInfoProvider printPageInfoProvider, ReportPack reportPack)
        {
            _printUnitFactory = printUnitFactory;
            _repeatByContextFactory = repeatByContextFactory;
            _printPageInfoProvider = printPageInfoProvider;
            _reportPack = reportPack;

            _currentPageInfo = PrintPageInfo.Default;
            // When the pack has a contents item, pages are excluded from numbering until that item
            // is reached.
            _includeInPageNumbering = !_reportPack.ContainsTableOfContents;
        }

        public IReportPackPrintUnit Create(ReportPackItem item, bool repeat)
        {
            return item.Match(
                resourceItem: resourceItem => ResourceReportPackItem(resourceItem, repeat),
                sectionBreakItem: SectionBreakReportPackItem,
                tocItem: TocReportPackItem,
                blankPageItem: _ => BlankPageReportPackItem(repeat));
        }

        IReportPackPrintUnit ResourceReportPackItem(ResourceReportPackItem item, bool repeat)
        {
            // These page settings persist, so later blank pages reuse the settings of the most
            // recent resource.
            _currentPageInfo = _printPageInfoProvider.Get(item.ResourceRef.ResourceForRead);

            return _printUnitFactory.CreateResourcePrintUnit(
                item,
                CurrentPageInfo,
                section: _currentSection,
                contexts: repeat ? ReportSlicerContexts : NullRepeatByContexts);
        }

        IReportPackPrintUnit TocReportPackItem(TocReportPackItem item)
        {
            // From this item on, later pages are numbered. The contents pages themselves stay
            // excluded and use the contents item's own print settings.
            _includeInPageNumbering = true;
            var expandedPageInfo = ExcludeFromPageNumbering(new PrintPageInfo(item.PrintSettings));

            return _printUnitFactory.CreateTableOfContentsPrintUnit(expandedPageInfo, _currentSection);
        }

        IReportPackPrintUnit BlankPageReportPackItem(bool repeat)
        {
            return _printUnitFactory.CreateBlankPagePrintUnit(
                CurrentPageInfo, section: _currentSection, contexts: repeat ? ReportSlicerContexts : NullRepeatByContexts);
        }

        IReportPackPrintUnit SectionBreakReportPackItem(SectionBreakReportPackItem item)
        {
            // A section break prints nothing but becomes the section for every following unit
            // until the next break.
            _currentSection = item;
            return new EmptyPrintUnit();
        }

        /// <summary>
        /// Created on first use and cached, so every repeating unit shares the same context
        /// sequence.
        /// </summary>
        IEnumerable<IRepeatByContext> ReportSlicerContexts => _reportSlicerContexts ?? (_reportSlicerContexts = _repeatByContextFactory.Create());

        IPrintPageInfo CurrentPageInfo
        {
            get
            {
                if (_includeInPageNumbering) return _currentPageInfo;

                return ExcludeFromPageNumbering(_currentPageInfo);
            }
        }

        static IPrintPageInfo ExcludeFromPageNumbering(IPrintPageInfo pageInfo)
        {
            return new NumberingPageInfo(pageInfo, PrintPageNumberInfo.Excluded);
        }

        public IReportPackPrintUnit Slice(IEnumerable<IReportPackPrintUnit> printUnits)
        {
            // Each slice takes the pack's GroupByRepeats setting from the pack held here.
            return new SlicingPrintUnit(printUnits, _reportPack);
        }
    }
}
