/*
 * Turns measured fragments and a page height into a sequence of scripted fragments, the paging
 * step after measuring.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public interface IHtmlFragmentPaginator
    {
        IEnumerable<IScriptedHtmlFragment> Paginate(IEnumerable<IMeasuredHtmlFragment> fragments, Pixels pageHeight);
    }
}
