/*
 * Request object that is serialized to JSON and sent to the PDF phantom script.
 */
using System;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Phantom
{
    public class PhantomPrintLayout
    {
        /// <summary>
        /// A new id is made for each instance. As a public field it is serialized as coherenceId,
        /// and the parser compares it with the id in the reply.
        /// </summary>
        public readonly Guid CoherenceId = Guid.NewGuid();
        public string OutputPath { get; set; }
        public string Html { get; set; }
        public string PageSize { get; set; }
        public string Orientation { get; set; }
        public PrintMargins Margins { get; set; }
        public int Dpi { get; set; }
    }
}
