/*
 * Creates measured fragments for a page width, from either raw HTML contents or an existing
 * scripted fragment; its output is what the paginator consumes.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public interface IMeasuredScriptedHtmlFragmentFactory
    {
        IMeasuredHtmlFragment Create(string contents, Pixels pageWidth);
        IMeasuredHtmlFragment Create(IScriptedHtmlFragment fragment, Pixels pageWidth);
    }
}
