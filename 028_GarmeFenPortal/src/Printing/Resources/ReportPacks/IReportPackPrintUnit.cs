/*
 * A printable unit that exposes its document info and prints to a sequence of PDF documents.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IReportPackPrintUnit
	{	
		IEnumerable<PdfDocumentInfo> DocumentsInfo { get; }
		IEnumerable<IPdfDocument> Print();
	}
}
