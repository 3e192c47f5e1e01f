/*
 * Measures the height of a scripted HTML fragment laid out at a given page width.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public interface IHtmlFragmentMeasurer
    {
        Pixels MeasureHeight(IScriptedHtmlFragment fragment, Pixels pageWidth);
    }
}
