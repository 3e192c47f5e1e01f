/*
 * Prints HTML as one scripted fragment constrained to a given pixel page size.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Dashboards
{
	public interface IConstrainedHtmlPrinter
    {
		IScriptedHtmlFragment Print(Size<Pixels> pageSize);
    }
}
