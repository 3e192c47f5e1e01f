/*
 * Exception subclass with a single constructor that passes a message to the base Exception and
 * adds no state.
 */
namespace GarmeFen.Portal.Printing.Printers.PdfSharp
{
    using System;

    public class InvalidPdfDocumentException
        : Exception
    {
        public InvalidPdfDocumentException(string message) : base(message)
        {
        }
    }
}
