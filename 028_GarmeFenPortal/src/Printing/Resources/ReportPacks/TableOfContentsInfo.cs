/*
 * Carries the document-info entries a table of contents is built from. The sequence is stored as
 * given, so a lazy sequence is evaluated again by each reader.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class TableOfContentsInfo
    {
        private IEnumerable<PdfDocumentInfo> _docInfo;

        public TableOfContentsInfo(IEnumerable<PdfDocumentInfo> docInfo)
        {
            _docInfo = docInfo;
        }

        public IEnumerable<PdfDocumentInfo> DocumentsInfo
        {
            get { return _docInfo; }
        }
    }
}
