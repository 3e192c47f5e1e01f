/*
 * Represents a PDF with no content: each read returns a new zero-length stream and a new empty
 * page list.
 */
using System.Collections.Generic;
using System.IO;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
	public class EmptyPdfDocument : IPdfDocument
	{
		public Stream Document { get { return new MemoryStream(0); } }

		public IReadOnlyList<IPrintPageInfo> Pages { get { return new List<IPrintPageInfo>(); } }
	}
}
