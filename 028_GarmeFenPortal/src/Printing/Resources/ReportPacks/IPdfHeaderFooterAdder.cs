/*
 * Combines a document stream with a header and footer stream and returns a stream.
 */
using System.IO;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IPdfHeaderFooterAdder
	{
		Stream ApplyHeaderFooter(Stream document, Stream headerFooterStream);
	}
}
