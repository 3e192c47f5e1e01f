/*
 * Turns HTML into a PDF by borrowing an app from the PDF pool. It counts the pages of the result
 * and wraps the stream, page info and count in a UniformPdfDocument.
 */
using Autofac.AttributeExtensions;
using PdfSharp.Pdf.IO;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Phantom
{
    [SingleInstance(As = new[] { typeof(IHtmlToPdfConverter) })]
    public class PhantomHtmlToPdfConverter : IHtmlToPdfConverter
    {
        private readonly IPhantomPdfGeneratorApplicationResourcePool _resourcePool;

        public PhantomHtmlToPdfConverter(IPhantomPdfGeneratorApplicationResourcePool resourcePool)
        {
            _resourcePool = resourcePool;
        }

        public IPdfDocument Print(string html, IPrintPageInfo info)
        {
            using var context = _resourcePool.GetResourceContext();
            var pdf = context.Resource.Print(html, info);
            int pageCount;
            // Opening the PDF to read the page count moves the stream position.
            using (var document = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
            {
                pageCount = document.PageCount;
            }
            // The stream is rewound so that callers read the PDF from its first byte.
            pdf.Position = 0;

            return new UniformPdfDocument(pdf, info, pageCount);
        }
    }
}
