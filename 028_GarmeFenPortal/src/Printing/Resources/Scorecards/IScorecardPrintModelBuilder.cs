/*
 * Builds a scorecard print model from a scorecard view model.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Models.Scorecard;
using GarmeFen.Portal.Pages.Printing;

namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
	public interface IScorecardPrintModelBuilder
    {
		ScorecardPrintModel Build(ScorecardViewModel viewModel);
    }
}
