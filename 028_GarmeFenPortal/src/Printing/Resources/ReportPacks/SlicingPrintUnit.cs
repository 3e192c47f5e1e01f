/*
 * Combines several print units into one, merging their documents and contents entries as the
 * pack's GroupByRepeats flag directs. When grouping, the sequences are merged with FlattenByIndex;
 * otherwise they are flattened plainly. Results are materialized into lists.
 */
using System.Linq;
using System.Collections.Generic;
using Pelvazo.Collections;
using GarmeFen.Resources.ReportPacks;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class SlicingPrintUnit : IReportPackPrintUnit
    {
        IEnumerable<IReportPackPrintUnit> _printUnits;
        readonly bool _groupByRepeats;

        public SlicingPrintUnit(IEnumerable<IReportPackPrintUnit> printUnits, GarmeFen.Resources.ReportPacks.ReportPack reportPack)
        {
            _printUnits = printUnits;
            _groupByRepeats = reportPack.GroupByRepeats;
        } 

        public IEnumerable<IPdfDocument> Print()
        {
            var flattened = _printUnits.Select(u => u.Print());
            return Flatten(flattened);
        }

        public IEnumerable<PdfDocumentInfo> DocumentsInfo
        {
            get
            {
                var flattened = _printUnits.Select(DocumentInfos);
                return Flatten(flattened);
            }
        }

        IEnumerable<PdfDocumentInfo> DocumentInfos(IReportPackPrintUnit printUnit)
        {
            return printUnit.DocumentsInfo.Select(info => new PdfDocumentInfo(info.Name, info.IncludeInToc, HierarchyPath(info), info.PageCount));
        }

        IEnumerable<string> HierarchyPath(PdfDocumentInfo info)
        {
            // Grouping puts the name after the existing path: path ["Q1"] with name "Sales"
            // becomes ["Q1","Sales"]. Without grouping it becomes ["Sales","Q1"].
            return _groupByRepeats
                ? info.HierarchyPath.Append(info.Name)
                : info.HierarchyPath.Prepend(info.Name);
        }

        IEnumerable<T> Flatten<T>(IEnumerable<IEnumerable<T>> itemsByPrintUnit)
        {
            return (_groupByRepeats ? itemsByPrintUnit.FlattenByIndex() : itemsByPrintUnit.Flatten()).ToList();
        }
    }
}
