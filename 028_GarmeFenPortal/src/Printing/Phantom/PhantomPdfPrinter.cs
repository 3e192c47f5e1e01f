/*
 * Prints a value to a PDF file. It gets page info for the value, has the printer render it, adds
 * page numbers, and then copies the resulting stream into the byte array of a PdfFile with an
 * escaped name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Portal.Printing.Printers.PdfSharp;
using GarmeFen.Resources.Printing;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Printing.Phantom
{
    public class PhantomPdfPrinter<T> : IFilePrinter<T>
    {
        private readonly IPrinter<T> _printer;
        private readonly IPrintPageInfoProvider _printPageInfoProvider;
        private readonly IPdfPageNumberCombiner _pageNumberCombiner;

        public PhantomPdfPrinter(IPrinter<T> printer, IPrintPageInfoProvider printPageInfoProvider, IPdfPageNumberCombiner pageNumberCombiner)
        {
            _printer = printer;
            _printPageInfoProvider = printPageInfoProvider;
            _pageNumberCombiner = pageNumberCombiner;
        }

        public IFile Print(string fileName, T value)
        {
            var pdfDocument = PrintPdf(value);
            using var memoryStream = new MemoryStream();
            // CopyTo copies from the stream's current position, so the document stream must be
            // positioned at its start.
            pdfDocument.Document.CopyTo(memoryStream);
            // ToArray takes a copy of the bytes, so the PdfFile stays valid after the memory
            // stream is disposed.
            return new PdfFile(fileName.EscapeForWindowsFileName(), memoryStream.ToArray());
        }

        private IPdfDocument PrintPdf(T value)
        {
            var pageInfo = _printPageInfoProvider.Get(value);
            var document = _printer.Print(value, pageInfo);
            return _pageNumberCombiner.AddPageNumbers(document);
        }
    }
}
