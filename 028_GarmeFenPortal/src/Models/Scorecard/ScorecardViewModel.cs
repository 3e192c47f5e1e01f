/*
 * Holds the row view models that make up one scorecard.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.Scorecard
{
	public class ScorecardViewModel
	{
		public IEnumerable<ScorecardItemViewModel> ScorecardItems;
	}
}
