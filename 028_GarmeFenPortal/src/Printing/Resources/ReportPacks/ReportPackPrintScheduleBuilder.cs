/*
 * Turns a report pack's items into the ordered list of top-level print units. Each item goes
 * through the unit factory, a localized failure is replaced by an error unit, and runs of units
 * are grouped into slicing units. With a table of contents, items before it are made without
 * repeats and form one slice, and the contents unit sits in the middle. The slice after it is
 * registered with the contents unit.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Resources.ReportPacks;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class ReportPackPrintScheduleBuilder : IReportPackPrintScheduleBuilder
    {
        ReportPack _reportPack;
        IReportPackPrintUnitFactory _reportPackPrintUnitFactory;
        IReportPackItemErrorPrintUnitFactory _errorPrintUnitFactory;

        public ReportPackPrintScheduleBuilder(
            ReportPack reportPack, IReportPackPrintUnitFactory reportPackPrintUnitFactory, IReportPackItemErrorPrintUnitFactory errorPrintUnitFactory)
        {
            _reportPack = reportPack;
            _reportPackPrintUnitFactory = reportPackPrintUnitFactory;
            _errorPrintUnitFactory = errorPrintUnitFactory;
        }

        public IEnumerable<IReportPackPrintUnit> BuildPrintSchedule()
        {
            // Only the first table-of-contents item found is used as the split point.
            var tocItem = _reportPack.Items.OfType<TocReportPackItem>().FirstOrDefault();
            if (tocItem is null) return BuildForReportPackWithoutToc();

            return BuildForReportPackWithToc(tocItem);
        }

        IEnumerable<IReportPackPrintUnit> BuildForReportPackWithToc(TocReportPackItem tocItem)
        {
            var beforeItems = _reportPack.Items.Before(tocItem);
            var afterItems = _reportPack.Items.After(tocItem);

            // Units are created in the order before, contents, after. The order matters because
            // the shown unit factory carries section and page-numbering state from item to item.
            // ToList forces creation now.
            var beforePrintUnits = beforeItems.Select(x => CreatePrintUnit(x, repeat: false)).ToList();
            var tocUnit = CreatePrintUnit(tocItem, repeat: true);
            var afterPrintUnits = afterItems.Select(x => CreatePrintUnit(x, repeat: true)).ToList();

            // If the contents item failed and became an error unit, nothing registers the later
            // units. The schedule is then just the three units in order.
            if (!(tocUnit is ITableOfContentsPrintUnit tocPrintUnit))
            {
                return new[]
                {
                    Slice(beforePrintUnits), tocUnit, Slice(afterPrintUnits)
                };
            }

            return SlicePrintUnits(beforePrintUnits, tocPrintUnit, afterPrintUnits);
        }

        IReadOnlyList<IReportPackPrintUnit> BuildForReportPackWithoutToc()
        {
            // Without a contents item, every item repeats and the whole pack becomes a single
            // slice.
            return Slice(_reportPack.Items.Select(x => CreatePrintUnit(x, repeat: true)).ToList()).ToEnumerable();
        }

        IReportPackPrintUnit CreatePrintUnit(ReportPackItem item, bool repeat)
        {
            try
            {
                return _reportPackPrintUnitFactory.Create(item, repeat);
            }
            catch (Pelvazo.Exceptions.LocalizedException exception)
            {
                return _errorPrintUnitFactory.Create(item, exception);
            }
        }

        IEnumerable<IReportPackPrintUnit> SlicePrintUnits(IReadOnlyList<IReportPackPrintUnit> beforeTocUnits, ITableOfContentsPrintUnit tocUnit, IReadOnlyList<IReportPackPrintUnit> afterTocUnits)
        {
            var printBeforeToc = Slice(beforeTocUnits);
            var printAfterToc = Slice(afterTocUnits);

            // Registration happens before the schedule is returned, so the contents unit holds the
            // after slice before anything prints.
            tocUnit.RegisterPrintUnits(printAfterToc.ToEnumerable());

            return new[]
            {
                printBeforeToc, tocUnit, printAfterToc
            };
        }

        IReportPackPrintUnit Slice(IReadOnlyList<IReportPackPrintUnit> printUnits)
        {
            return _reportPackPrintUnitFactory.Slice(printUnits);
        }
    }
}
