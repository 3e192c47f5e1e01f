/*
 * Builds a column print model for one scorecard item and a column name.
 */
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Pages.Printing;

namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
	public interface IScorecardItemColumnBuilder
    {
		ScorecardItemColumnPrintModel Build(ScorecardItemViewModel item, string columnName);
    }
}
