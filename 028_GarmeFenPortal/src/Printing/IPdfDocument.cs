/*
 * A PDF as a stream plus read-only info for each of its pages.
 */
using System.Collections.Generic;
using System.IO;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
    public interface IPdfDocument
    {
        Stream Document { get; }
        IReadOnlyList<IPrintPageInfo> Pages { get; }
    }
}
