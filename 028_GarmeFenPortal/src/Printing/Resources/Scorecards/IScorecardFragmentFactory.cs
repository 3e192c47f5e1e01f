/*
 * Creates a sequence of scripted HTML fragments for a scorecard print model, given the pixel page
 * size and the title offset.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
	public interface IScorecardFragmentFactory
    {
		/// <param name="titleOffset">Page offset brought on by the title.</param>
		IEnumerable<IScriptedHtmlFragment> Create(IScorecardPrintModel model, Size<Pixels> pageSize, Pixels titleOffset);
    }
}
