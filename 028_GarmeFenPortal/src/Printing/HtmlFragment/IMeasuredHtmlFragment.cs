/*
 * A scripted fragment that also reports its rendered height in pixels.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
	public interface IMeasuredHtmlFragment : IScriptedHtmlFragment
	{
        Pixels Height { get; }
	}
}
