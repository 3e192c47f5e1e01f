/*
 * Builds a Phantom print layout from a path, HTML and page info.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Phantom
{
    public interface IPhantomPrintLayoutBuilder
    {
        PhantomPrintLayout Create(string path, string html, IPrintPageInfo info);
    }
}
