/*
 * Print model of a scorecard as read-only lists of column headers and items.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Pages.Printing
{
    public interface IScorecardPrintModel
    {
        IReadOnlyList<ScorecardItemColumnPrintModel> Headers { get; }
        IReadOnlyList<ScorecardItemPrintModel> Items { get; }
	}
}
