/*
 * Fits a scorecard print model's columns to a page width using the given measurements, and returns
 * a print model.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
	public interface IScorecardColumnFitter
    {
		IScorecardPrintModel FitColumns(IScorecardPrintModel model, ScorecardMeasurement measurements, Pixels pageWidth);
    }
}
