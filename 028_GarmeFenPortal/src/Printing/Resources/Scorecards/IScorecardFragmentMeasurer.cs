/*
 * Measures a scorecard fragment at a page width. The resulting ScorecardMeasurement is the type
 * that the column fitter and the paginator take.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
	public interface IScorecardFragmentMeasurer
    {
		ScorecardMeasurement Measure(IScriptedHtmlFragment fragment, Pixels pageWidth);
    }
}
