/*
 * A print unit that contributes nothing: both its document sequence and its contents entries are
 * empty.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class EmptyPrintUnit : IReportPackPrintUnit
    {
        public IEnumerable<PdfDocumentInfo> DocumentsInfo
        {
            get { yield break; }
        }

        public IEnumerable<IPdfDocument> Print()
        {
            yield break;
        }
    }
}
