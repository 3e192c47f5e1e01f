/*
 * Creates the view model for one scorecard result node.
 */
using GarmeFen.Resources.Scorecards;

namespace GarmeFen.Portal.Models.Scorecard
{
	public interface IScorecardItemViewModelFactory
	{
	    ScorecardItemViewModel Create(IScorecardResultNode node);
	}
}
