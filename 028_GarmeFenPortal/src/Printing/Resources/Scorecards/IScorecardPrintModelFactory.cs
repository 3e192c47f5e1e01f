/*
 * Creates a scorecard print model; it takes no arguments.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Pages.Printing;

namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
	public interface IScorecardPrintModelFactory
    {
		IScorecardPrintModel Create();
    }
}
